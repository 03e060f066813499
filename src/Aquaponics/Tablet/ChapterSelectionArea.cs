/*
 * Fills a content object with one selectable item per chapter key and keeps exactly one of them
 * highlighted. initialize destroys the previous items, builds new ones and selects the first. A
 * click on an item moves the highlight and forwards that item's key to the callback set by
 * setOnChangeChapter, while setActiveToChapter moves the highlight from code without firing the
 * callback.
 */
using System;
using System.Collections.Generic;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using UnityEngine;

namespace Aquaponics.Tablet
{
    public class ChapterSelectionArea : MonoObject
    {
        [Header("Reference Object")]
        [SerializeField] private GameObject chapterSelectionItemPrefab;
        [SerializeField] private GameObject contentItem;

        /// <summary>
        /// Chapter keys in display order; position i is shown as chapter i+1.
        /// </summary>
        private List<string> chapters = new List<string>();
        
        private List<ChapterSelectionItem> chapterSelectionItems;
        private ChapterSelectionItem currentSelectedItem;

        private Action<string> onChangeChapter;
        
        /// <summary>
        /// _chapters must contain at least one key, because the first item is then selected by
        /// index 0; an empty list throws.
        /// </summary>
        internal void initialize( List<string> _chapters )
        {
            this.chapters = _chapters;
            
            this.clearAllObjectInContent();
            this.initiateChapterItem();
        }
        
        /// <summary>
        /// Destroy only takes effect at the end of the frame, so indexing children by a fixed count
        /// stays valid during the loop.
        /// </summary>
        private void clearAllObjectInContent()
        {
            // Remove object in content panel
            int childCount = this.contentItem.transform.childCount;

            for (int i = 0; i < childCount; i++)
            {
                UnityEngine.Object.Destroy(this.contentItem.transform.GetChild(i).gameObject);
            }

            // Clear chapter selection items
            this.chapterSelectionItems = new List<ChapterSelectionItem>();
        }
        
        private void initiateChapterItem()
        {
            int chapterLength = this.chapters.Count;
            for (int i = 0; i < chapterLength; i++)
            {
                // Tablet_SingleChapterSelectionItem
                ChapterSelectionItem selectionButton = UnityEngine.Object.Instantiate(this.chapterSelectionItemPrefab, this.contentItem.transform).GetComponent<ChapterSelectionItem>();
                // The displayed number is one-based, so the third key gets 3.
                selectionButton.setChapter( this.chapters[i], ( i + 1 ) );
                selectionButton.setChapterSelected( false );
                selectionButton.setOnClickSelectionItemAction( this.onClickChapterSelection );
             
                this.chapterSelectionItems.Add( selectionButton );
            }

            // Initiate Extra Chapter Items
            if (Seed.Version != null && Seed.Version.isDemoVersion())
            {
                this.initiateExtraLockedChapters( chapterLength );
            }
            
            // The first chapter starts highlighted, but the change callback is not invoked for it.
            this.currentSelectedItem = this.chapterSelectionItems[0];
            this.currentSelectedItem.setChapterSelected( true );
        }

        private void initiateExtraLockedChapters(int _chapterLength)
        {
            // Tablet_SingleChapterSelectionItem
            int newData = 0;
            for (int i = 0; i < newData; i++)
            {
                ChapterSelectionItem selectionButton = UnityEngine.Object.Instantiate(this.chapterSelectionItemPrefab, this.contentItem.transform).GetComponent<ChapterSelectionItem>();
                selectionButton.setChapter( MyStoryPanel.LOCKED_CHAPTER, ( _chapterLength + i + 1 ) );
                selectionButton.setChapterSelected( false );
                selectionButton.setOnClickSelectionItemAction( this.onClickChapterSelection );
             
                this.chapterSelectionItems.Add( selectionButton );
            }            
        }
        
        /// <summary>
        /// Unhighlights the previous item first so only one stays selected, then sends the new key;
        /// a missing callback only logs a warning.
        /// </summary>
        private void onClickChapterSelection( ChapterSelectionItem _selectedItem )
        {
            ChapterSelectionItem selectedItem = _selectedItem;
            
            if( this.currentSelectedItem != null ) this.currentSelectedItem.setChapterSelected( false );
            
            this.currentSelectedItem = selectedItem;
            this.currentSelectedItem.setChapterSelected( true );

            Debug.Log("Selected Chapter Key: " + this.currentSelectedItem.getChapterKey() );

            if( this.onChangeChapter != null )
            {
                this.onChangeChapter( this.currentSelectedItem.getChapterKey() );
            }
            else
            {
                Debug.LogWarning("Callback OnChangeChapter is Null");
            }
        }

        internal void setOnChangeChapter( Action<string> _onChangeChapter )
        {
            this.onChangeChapter = _onChangeChapter;
        }

        /// <summary>
        /// Every item's text is refreshed during the search. If several items share the key, the
        /// last one wins; if none matches, the previous selection is simply re-highlighted.
        /// currentSelectedItem must already be set, so initialize must have run.
        /// </summary>
        internal void setActiveToChapter( string _chapterKeySelected )
        {
            if( this.currentSelectedItem != null ) this.currentSelectedItem.setChapterSelected( false );

            for (int i = 0; i < this.chapterSelectionItems.Count; i++)
            {
                if( this.chapterSelectionItems[i].getChapterKey() == _chapterKeySelected )
                {
                    this.currentSelectedItem = this.chapterSelectionItems[i];
                }
                
                this.chapterSelectionItems[i].updateAppearance();
            }
            
            this.currentSelectedItem.setChapterSelected( true );
        }
    }
}
