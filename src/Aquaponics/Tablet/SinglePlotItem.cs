/*
 * Shows one story plot tile: background, title, description, a current/target goal counter, a lock
 * overlay and a claim button. setState decides which of these are visible for the LOCKED, ACTIVE,
 * COMPLETED and CLAIMED stages. setAppearance fills the texts and reapplies the stored state, and
 * the special EMPTY_PLOT_CHECKER key turns the tile into a blank slot. A claim click is passed,
 * with the tile itself, to the owner's callback, which can call getPlotKey to tell tiles apart.
 */
using RENNOVIA.utils;
using Quantum.Core.Objects;
using Quantum.Seed.Extensions;
using Quantum.Seed.Modules.Language;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class SinglePlotItem : MonoObject
    {
        [SerializeField] Image plotImageBackground;
        [SerializeField] GameObject blockerLockGroup;
        [SerializeField] Sprite plotImageBlocker;
        [SerializeField] Sprite plotImageBlockerActive;
        [SerializeField] Button claim_btn;
        [SerializeField] TMP_Text claim_txt;
        [SerializeField] GameObject lockIcon;
        [SerializeField] TMP_Text titlePlot_txt;
        [SerializeField] TMP_Text counterGoal_txt;
        [SerializeField] TMP_Text descPlot_txt;

        private string plotKey = "";

        /// <summary>
        /// The Image on blockerLockGroup, cached in awake so setState can swap between the normal
        /// and active blocker sprites.
        /// </summary>
        Image blockerImageControl;

        /// <summary>
        /// Last state given to setState, which setAppearance reapplies.
        /// </summary>
        PlotDiagramState currentState;
        Action<SinglePlotItem> onClickClaimAction;

        protected override void onAwake()
        {
            base.onAwake();
            claim_btn.OnClick(onClickClaim);
            blockerImageControl = blockerLockGroup.GetComponent<Image>();
            blockerImageControl.sprite = plotImageBlocker;
        }

        protected override void onStart()
        {
            base.onStart();
            updateClaimButtonText();
        }

        void updateClaimButtonText()
        {
            // Re-run from setAppearance, so the label follows the current language after each
            // refresh.
            claim_txt.text = "CLAIM".translate();
        }

        internal void setState(PlotDiagramState _plotState)
        {
            currentState = _plotState;

            // LOCKED and ACTIVE differ only in the blocker sprite. COMPLETED swaps the lock and
            // counter for the claim button, and CLAIMED removes the overlay entirely.
            switch (_plotState)
            {
                case PlotDiagramState.LOCKED:
                    blockerLockGroup.SetActive(true);
                    counterGoal_txt.gameObject.SetActive(true);
                    lockIcon.SetActive(true);
                    claim_btn.gameObject.SetActive(false);
                    blockerImageControl.sprite = plotImageBlocker;
                    break;
                case PlotDiagramState.ACTIVE:
                    blockerLockGroup.SetActive(true);
                    counterGoal_txt.gameObject.SetActive(true);
                    lockIcon.SetActive(true);
                    claim_btn.gameObject.SetActive(false);
                    blockerImageControl.sprite = plotImageBlockerActive;
                    break;
                case PlotDiagramState.COMPLETED:
                    blockerLockGroup.SetActive(true);
                    counterGoal_txt.gameObject.SetActive(false);
                    lockIcon.SetActive(false);
                    claim_btn.gameObject.SetActive(true);
                    blockerImageControl.sprite = plotImageBlocker;
                    break;
                case PlotDiagramState.CLAIMED:
                    blockerLockGroup.SetActive(false);
                    counterGoal_txt.gameObject.SetActive(false);
                    lockIcon.SetActive(false);
                    claim_btn.gameObject.SetActive(false);
                    blockerImageControl.sprite = plotImageBlocker;
                    break;
                // Any other value shows the locked overlay without a counter or claim button.
                default:
                    blockerLockGroup.SetActive(true);
                    counterGoal_txt.gameObject.SetActive(false);
                    lockIcon.SetActive(true);
                    claim_btn.gameObject.SetActive(false);
                    blockerImageControl.sprite = plotImageBlocker;
                    break;
            }
        }

        internal void setAppearance(Sprite _bgImage, string _plotKey, string _plotTitle, string _descText, int _plotCurrentGoal, int _plotTargetGoal)
        {
            plotKey = _plotKey;
            // A blank slot hides the background and overlay and turns off this tile's own Image.
            // It then returns early, leaving the title, description, counter and state untouched
            // while still storing the key.
            if (plotKey == MyStoryPanel.EMPTY_PLOT_CHECKER)
            {
                this.plotImageBackground.gameObject.SetActive(false);
                blockerLockGroup.gameObject.SetActive(false);
                GetComponent<Image>().enabled = false;

                return;
            }
            else
            {
                this.plotImageBackground.gameObject.SetActive(true);
                blockerLockGroup.gameObject.SetActive(true);
                GetComponent<Image>().enabled = true;
            }

            // Must come after the activation above. The non-empty branch has just re-enabled
            // blockerLockGroup, and reapplying a CLAIMED state hides it again.
            setState(currentState);

            plotImageBackground.sprite = _bgImage;
            titlePlot_txt.text = _plotTitle.translate().ToUpper();
            descPlot_txt.text = _descText.translate();

            // A negative current value shows as "-"; otherwise both numbers are formatted, for
            // example current 1500 of target 3000.
            string currentGoal = _plotCurrentGoal < 0 ? "-" : _plotCurrentGoal.getFormattedInteger();
            string targetGoal = _plotTargetGoal.getFormattedInteger();
            // The template is translated before the placeholders are replaced, so translations
            // must keep both tokens. The rich-text tags style only the current value.
            counterGoal_txt.text = "<size=12><color=#81D3E8>{CURRENT_GOAL}</color></size>/{TARGET_GOAL}"
                .translate()
                .Replace("{CURRENT_GOAL}", currentGoal)
                .Replace("{TARGET_GOAL}", targetGoal);

            updateClaimButtonText();
        }

        internal void setOnClickClaim(Action<SinglePlotItem> _onClickClaim)
        {
            onClickClaimAction = _onClickClaim;
        }

        /// <summary>
        /// Hands this tile to the owner so it can identify the plot through getPlotKey; with no
        /// callback installed it only logs a warning.
        /// </summary>
        private void onClickClaim()
        {
            if (onClickClaimAction != null)
            {
                onClickClaimAction.Invoke(this);
            }
            else
            {
                Debug.LogWarning("Callback OnClickClaim is Null");
            }
        }

        internal string getPlotKey()
        {
            return plotKey;
        }
    }
}
