/*
 * A single chapter button that shows a translated chapter number and name and reports clicks to
 * its owner. The owner sets the key, number, click callback and selected state, and selection only
 * swaps the backgrounds between two configured color pairs.
 */
using System;
using Quantum.Core.Objects;
using Quantum.Seed.Extensions;
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class ChapterSelectionItem : MonoObject
    {
        [Header("Object Text")]
        [SerializeField] private TMP_Text chapterTitle_txt;
        [SerializeField] private TMP_Text chapterName_txt;
        
        [Header("Style")]
        [SerializeField] private Image bgChapterName;
        [SerializeField] private Image bgChapterIndex;
        [SerializeField] private Image bgDivider;
        [SerializeField] private Color selectedColor;
        [SerializeField] private Color unselectedColor;
        [SerializeField] private Color selectedColorSecond;
        [SerializeField] private Color unselectedColorSecond;

        private string chapterKey = "";
        private int chapterId = 0;
        
        private Button thisButton;
        
        private Action<ChapterSelectionItem> onClickSelectionItem;

        /// <summary>
        /// Needs a Button on the same object; the click is registered together with a click sound
        /// path through the OnClick extension.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            
            this.thisButton = this.GetComponent<Button>();
            this.thisButton.OnClick( this.onClickSelectionButton, true, "Sounds/SFX/Click" );
        }

        /// <summary>
        /// Passes itself so the owner can read its key and change its highlight.
        /// </summary>
        private void onClickSelectionButton()
        {
            if( this.onClickSelectionItem != null )
            {
                this.onClickSelectionItem( this );
            }
            else
            {
                Debug.LogWarning("Callback OnClickSelectionItem is Null");
            }
        }
        
        internal void setOnClickSelectionItemAction( Action<ChapterSelectionItem> _onClickSelectionItem )
        {
            this.onClickSelectionItem = _onClickSelectionItem;
        }

        /// <summary>
        /// Setting the chapter refreshes both texts immediately; the number defaults to 1.
        /// </summary>
        internal void setChapter( string _chapterKey, int _idChapter = 1 )
        {
            this.chapterKey = _chapterKey;
            this.chapterId = _idChapter;
            
            this.updateAppearance();
        }

        /// <summary>
        /// The name and index backgrounds share one color, while the divider uses the second color
        /// of the pair.
        /// </summary>
        internal void setChapterSelected( bool _selected )
        {
            if( _selected )
            {
                this.bgChapterName.color = this.selectedColor;
                this.bgChapterIndex.color = this.selectedColor;
                this.bgDivider.color = this.selectedColorSecond;
            }
            else
            {
                this.bgChapterName.color = this.unselectedColor;
                this.bgChapterIndex.color = this.unselectedColor;
                this.bgDivider.color = this.unselectedColorSecond;
            }
        }

        internal string getChapterKey()
        {
            return this.chapterKey;
        }
        
        /// <summary>
        /// The number pattern is translated before the placeholder is replaced, so each translation
        /// must keep {NUMBER}; chapterId 3 gives "Ch. 3" when untranslated. The area calls this
        /// again to reapply translations to every item.
        /// </summary>
        internal void updateAppearance()
        {
            this.chapterTitle_txt.text = LangExtension.translate("Ch. {NUMBER}").Replace("{NUMBER}", this.chapterId.ToString());
            this.chapterName_txt.text = LangExtension.translate( this.chapterKey );
        }
    }
}
