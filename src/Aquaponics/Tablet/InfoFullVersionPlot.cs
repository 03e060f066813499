/*
 * Shows the buy-or-wishlist text and wires its button once, on awake. A click first sends a
 * tracking event tagged with where the link came from, then opens the store page in the system
 * browser.
 */
using Newtonsoft.Json.Linq;
using Quantum.Core.Objects;
using Quantum.Seed.Extensions;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.Sound;
using Quantum.Seed.Modules.ServerRequest.EventTracker;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class InfoFullVersionPlot : MonoObject
    {
        internal const string URL_STORE_PAGE = "https://store.steampowered.com/app/STEAM_APP_ID?utm_source=chapter_selection&utm_campaign=demo_game";

        [SerializeField] private Button buyOrWishlist_btn;
        [SerializeField] private TMP_Text infoBuyOrWishlist_txt;

        protected override void onAwake()
        {
            base.onAwake();

            buyOrWishlist_btn.OnClick(onClickBuyOrWishlist);

            infoBuyOrWishlist_txt.text = LangKey.INFO_BUY_OR_WISHLIST.translate();
        }

        private void onClickBuyOrWishlist()
        {
            sendTrackerBuyOrWishlistFromChapterSelection();
            Application.OpenURL(URL_STORE_PAGE);
        }

        private void sendTrackerBuyOrWishlistFromChapterSelection()
        {
            // The anonymous object becomes a JSON object with a single link_from field.
            var eventTag = JObject.FromObject(new { link_from = "chapter_selectin" });

            Seed.Tracker.track(EEventTracker.GAME_BUY_OR_WISHLIST_IN_CHAPTER, eventTag);
        }
    }
}
