/*
 * A tablet panel whose refresh redraws its chart with new random values and whose activation
 * toggles the panel object after hiding its blocker.
 */
#region

using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.PlotTree;
using UnityEngine;

#endregion

namespace Aquaponics.Tablet
{
    public class CashflowPanel : MonoObject, ITabletPanelView, ILangSubscriber
    {
        [Header("Reference Object")]
        [SerializeField] private GameObject panelBlocker;
        [SerializeField] private ChartGraph.WindowGraph chartGraph;

        /// <summary>
        /// Does nothing when no chart is assigned.
        /// </summary>
        public void refreshPanel()
        {
            if( this.chartGraph != null )
            {
                this.chartGraph.showNewRandomValues();
            }
        }

        /// <summary>
        /// The blocker is hidden regardless of _active, before the panel's own visibility changes.
        /// </summary>
        public void setActive( bool _active )
        {
            this.refreshBlocker();
            
            this.gameObject.SetActive( _active );
        }
        
        private void refreshBlocker()
        {
            if( this.panelBlocker == null ) return;
            
            this.panelBlocker.gameObject.SetActive( false );
        }
        
        /// <summary>
        /// Returns true when the plot is finished or any active chapter id is at least 2, checking
        /// active chapters one by one.
        /// </summary>
        private bool isPlotTreeAlreadyChapter2()
        {
            if( PlotTreeSystem.getInstance().isFinished() )
            {
                return true;
            }

            System.Collections.Generic.List<string> activeChapterStrings = PlotTreeSystem.getInstance().getActiveChapters();

            foreach( string chapterString in activeChapterStrings )
            {
                if( PlotTreeSystem.getInstance().getIdChapter( chapterString ) >= 2 )
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// This panel has no texts to update, so the body is empty.
        /// </summary>
        public void refreshTranslatedTexts()
        {
        }
    }
}
