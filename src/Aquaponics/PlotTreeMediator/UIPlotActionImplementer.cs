/*
 * Turns plot-tree action names into OK-only confirmation prompts with translated text. runAction
 * parses the name into an EPlotSystemAction and shows the matching message. The two license
 * actions use the picture dialog with the sprites passed to the setters. Confirming either one
 * raises the matching license-accepted event, so listeners must subscribe before the user answers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Assets.Quantum.Utils;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.PlotTree;
using Quantum.UI.Confirmation;
using UnityEngine;
using EnumUtil = Assets.Quantum.Utils.EnumUtil;

namespace Aquaponics.PlotTreeMediator
{
    public class UIPlotActionImplementer : IPlotActionImplementer
    {
        /// <summary>
        /// These stay null until the setters run. They are read when the prompt is built, so set
        /// them before runAction.
        /// </summary>
        private Sprite testAndrewPhoto;
        private Sprite testBryanPhoto;

        public event Action OnHydroponicsLicenseAccepted;

        public event Action OnAquaponicsLicenseAccepted;

        public void runAction(string _action, List<string> _params)
        {
            // A name that fails to parse becomes None, which no case handles, so nothing is shown.
            var action = EnumUtil.fromString(_action, EPlotSystemAction.None);
            switch (action)
            {
                case EPlotSystemAction.StartTutorial:
                    showMessageTutorial();
                    break;
                case EPlotSystemAction.AndrewComeToStore:
                    showMessageAndrewComeToStore();
                    break;
                case EPlotSystemAction.BryanComeToStore:
                    showMessageBryanComeToStore();
                    break;
                case EPlotSystemAction.EnableGreenhouseDoor:
                    showMessageOpenGreenhouse();
                    break;
            }
        }

        /// <summary>
        /// Because it is async void, the caller continues at once and cannot await it. The tutorial
        /// prompt is requested about one second later.
        /// </summary>
        private async void showDelayedMessageTutorial()
        {
            await Task.Delay(1000);
            showMessageTutorial();
        }

        private void showMessageTutorial()
        {
            //quantum:calllocalization
            var title = "Open the Store".translate();
            var body = "Open the store.".translate();
            showMessage(title, body);
        }

        private void showMessageOpenGreenhouse()
        {
            //quantum:calllocalization
            var title = "Open Greenhouse".translate();
            var body = "Now you can open the Greenhouse".translate();
            showMessage(title, body);
        }

        private void showMessageAndrewComeToStore()
        {
            //quantum:calllocalization
            var title = "Hydroponics License".translate();
            var body = "Please accept this Hydroponics License.".translate();
            var image = testAndrewPhoto;
            // Passes the license callback through to the dialog, so confirming raises
            // OnHydroponicsLicenseAccepted.
            showMessageWithImage(title, body, image, onConfirmHydroponicsLicense);
        }

        private void showMessageBryanComeToStore()
        {
            //quantum:calllocalization
            var title = "Aquaponics License".translate();
            var body = "Please accept this Aquaponics License.".translate();
            var image = testBryanPhoto;
            // Same as the hydroponics prompt, but confirming raises OnAquaponicsLicenseAccepted.
            showMessageWithImage(title, body, image, onConfirmAquaponicsLicense);
        }
        

        private void showMessageUnlockGrowbed()
        {
            // Title and body are both the enum name itself, with no translation.
            var title = EPlotSystemAction.UnlockGrowbed.ToString();
            var body = EPlotSystemAction.UnlockGrowbed.ToString();
            showMessage(title, body);
        }

        

        /// <summary>
        /// Static because it uses no instance state. The OK label is translated on every call, and
        /// _onComplete is wrapped so a null value is allowed.
        /// </summary>
        private static void showMessage(string _title, string _message, Action _onComplete = null)
        {
            //quantum:calllocalization
            var okText = "OK".translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(_title, _message, okText, () => { onConfirmShowMessage(_onComplete); });
        }

        

        private void showMessageWithImage(string _title, string _message, Sprite _image, Action _onComplete = null)
        {
            //quantum:calllocalization
            var okText = "OK".translate();
            GlobalConfirmationPictView.getInstance().showConfirmationYesOnly(_title, _message, okText, _image, () =>
            {
                onConfirmShowMessage(_onComplete);
            });
        }

        

        /// <summary>
        /// Shared by both dialog kinds. A null _onComplete, as the plain messages pass, is skipped.
        /// </summary>
        private static void onConfirmShowMessage(Action _onComplete)
        {
            _onComplete?.Invoke();
        }
        

        public void setTestAndrewPhoto(Sprite _testAndrewPhoto)
        {
            testAndrewPhoto = _testAndrewPhoto;
        }

        public void setTestBryanPhoto(Sprite _testBryanPhoto)
        {
            testBryanPhoto = _testBryanPhoto;
        }

        

        private void onConfirmHydroponicsLicense()
        {
            // With no subscribers, accepting the license has no effect.
            OnHydroponicsLicenseAccepted?.Invoke();
        }

        private void onConfirmAquaponicsLicense()
        {
            OnAquaponicsLicenseAccepted?.Invoke();
        }
    }
}
