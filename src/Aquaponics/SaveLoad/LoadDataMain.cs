/*
 * Drives the load-data scene: it shows the scene's loading image, loads the saved game, then
 * switches the image and loads the gameplay scene.
 */
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.LoadingScreen.Data;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using UnityEngine;

namespace Aquaponics.SaveLoad
{
    public class LoadDataMain : MonoObject
    {
        [SerializeField] private Image background_img;
        [SerializeField] private LoadingImageDatabase loadingImageDatabase;
        
        protected override void onStart()
        {
            base.onStart();

            background_img.sprite = loadingImageDatabase.getImage("LoadDataScene");

            // The handlers are attached before load() so this load raises both events on them.
            Seed.SaveLoad.OnBeforeLoad += SaveLoad_OnBeforeLoad;
            Seed.SaveLoad.OnAfterLoad += SaveLoad_OnAfterLoad;
            Seed.SaveLoad.load();
        }

        private void SaveLoad_OnBeforeLoad(JObject @object)
        {
            // Saved transients are cleared before the load fills them, so no old instances remain.
            TransientDestroyer.destroyAllSavedTransients();
        }

        private void SaveLoad_OnAfterLoad(JObject @object)
        {
            // The handlers are detached first so a later load elsewhere does not clear transients
            // or switch scenes again.
            Seed.SaveLoad.OnBeforeLoad -= SaveLoad_OnBeforeLoad;
            Seed.SaveLoad.OnAfterLoad -= SaveLoad_OnAfterLoad;
            #region default
            background_img.sprite = loadingImageDatabase.getImage("GameplayScene");
            Seed.Scene.loadSceneAsync("GameplayScene");
            #endregion
        }
    }
}
