/*
 * Carries out plot-system actions named by strings, acting on the farm store and the market.
 * runAction parses the name into an EPlotSystemAction and switches on it. It calls
 * FarmStoreMediator for doors, highlights and greenhouse state, and MarketMain to start NPC
 * deployment. For InitGame, the two private helpers build flat lists of commodity ids, one entry
 * per item, which are handed to deployFilledHarvestBoxes. The class holds only the three
 * references passed to its constructor.
 */
using System.Collections.Generic;
using Aquaponics.Commodity;
using Aquaponics.FarmStore;
using Aquaponics.Market;
using Assets.Quantum.Utils;
using Quantum.Core.Data;
using Quantum.Seed.Modules.PlotTree;
using UnityEngine;

namespace Aquaponics.PlotTreeMediator
{
    public class FarmStorePlotActionImplementer : IPlotActionImplementer
    {
        private readonly MarketMain marketMain;
        private readonly FarmStoreMediator farmStoreMediator;
        private readonly DatabaseCommodity databaseCommodity;

        public FarmStorePlotActionImplementer(
            MarketMain _marketMain, 
            FarmStoreMediator _farmStoreMediator,
            DatabaseCommodity _databaseCommodity)
        {
            marketMain = _marketMain;
            farmStoreMediator = _farmStoreMediator;
            databaseCommodity = _databaseCommodity;
        }

        /// <summary>
        /// No case reads the _params list. A name that matches no case, including one parsed to
        /// None, leaves the switch without any effect.
        /// </summary>
        public void runAction(string _action, List<string> _params)
        {
            EPlotSystemAction action = _action.fromString(EPlotSystemAction.None);

            switch (action)
            {
                case EPlotSystemAction.StartTutorial:
                    farmStoreMediator.closeStoreDoor();
                    farmStoreMediator.highlightStoreDoor();
                    break;
                
                case EPlotSystemAction.BuyerStartComing:
                    marketMain.server_startDeployNpc();
                    break;

                case EPlotSystemAction.InitGame:
                    farmStoreMediator.closeStoreDoor();
                    farmStoreMediator.closeGreenhouseDoor();
                    farmStoreMediator.deactivateGreenhouse();

                    
                    List<int> initialBoxCommodities = getInitialBoxCommodities();
                    // The two deployments pass the same trailing arguments and differ only in the
                    // list and the second argument, which is 0 here and 1 for the extra batch.
                    farmStoreMediator.deployFilledHarvestBoxes(initialBoxCommodities, 0, 2, -0.5f, 0.6f);
                    
                    List<int> extraBoxCommodities = getExtraBoxCommodities();
                    farmStoreMediator.deployFilledHarvestBoxes(extraBoxCommodities, 1, 2, -0.5f, 0.6f);
                    break;

                case EPlotSystemAction.EnableGreenhouseDoor:
                    farmStoreMediator.closeGreenhouseDoor();
                    farmStoreMediator.highlightGreenhouseDoor();
                    break;
            }
        }


        /// <summary>
        /// Builds the first batch as 20 ids in the order 6 bok choy, 6 arugula, 2 romaine, 6
        /// tilapia. The order of the loops below, not the order the counts are declared in, sets
        /// the list order.
        /// </summary>
        List<int> getInitialBoxCommodities()
        {
            int tilapiaCount = 6;
            int bokChoyCount = 6;
            int romaineCount = 2;
            int arugulaCount = 6;
                
            // Ids are looked up by key through getIdByKey on every call, so the keys must match
            // the commodity database entries.
            int tilapiaId = databaseCommodity.getIdByKey("tilapia");
            int bokChoyId = databaseCommodity.getIdByKey("bok-choy");
            int arugulaId = databaseCommodity.getIdByKey("arugula");
            int romaineId = databaseCommodity.getIdByKey("romaine-lettuce");
                
            List<int> commodities = new List<int>();
            for (int i = 0; i < bokChoyCount; i++)
            {
                commodities.Add(bokChoyId);
            }                
            for (int i = 0; i < arugulaCount; i++)
            {
                commodities.Add(arugulaId);
            }
            for (int i = 0; i < romaineCount; i++)
            {
                commodities.Add(romaineId);
            }
            for (int i = 0; i < tilapiaCount; i++)
            {
                commodities.Add(tilapiaId);
            }
            
            return commodities;
        }
        
        /// <summary>
        /// Builds the second batch as 10 ids: 3 bok choy, 3 arugula, then 4 romaine, with no
        /// tilapia.
        /// </summary>
        List<int> getExtraBoxCommodities()
        {
            int bokChoyCount = 3;
            int romaineCount = 4;
            int arugulaCount = 3;
                
            int bokChoyId = databaseCommodity.getIdByKey("bok-choy");
            int arugulaId = databaseCommodity.getIdByKey("arugula");
            int romaineId = databaseCommodity.getIdByKey("romaine-lettuce");
                
            List<int> commodities = new List<int>();
            for (int i = 0; i < bokChoyCount; i++)
            {
                commodities.Add(bokChoyId);
            }                
            for (int i = 0; i < arugulaCount; i++)
            {
                commodities.Add(arugulaId);
            }
            for (int i = 0; i < romaineCount; i++)
            {
                commodities.Add(romaineId);
            }

            return commodities;
        }
    }
}
