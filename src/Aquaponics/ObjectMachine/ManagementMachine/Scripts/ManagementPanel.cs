/*
 * Runs a management screen with a seed tab and a stock tab, each holding plant and fish sub-menus.
 * Switching recolors the backgrounds and shows or hides the content objects. Button handlers are
 * wired in onAwake, and onStart opens the seed tab on its plant menu. openMachine raises the
 * virtual camera's priority, enables raycasting and frees the cursor; closeMachine, also bound to
 * the logout button, reverses all three.
 */
using Cinemachine;
using Quantum.Core.View;
using Quantum.Seed.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UE = UnityEngine;

namespace Aquaponics.ObjectMachine.ManagementMachine.Scripts
{
    public class ManagementPanel : CanvasView
    {
        [SerializeField]
        private GraphicRaycaster graphicRaycaster;
        [SerializeField]
        private CinemachineVirtualCamera virtualCamera;

        [Header("Components")]
        [SerializeField]
        private Button logoutBtn;
        [SerializeField]
        private Button seedTab;
        [SerializeField]
        private Image seedBg;
        [SerializeField]
        private Button stockTab;
        [SerializeField]
        private Image stockBg;
        [SerializeField]
        private Transform seedContent;
        [SerializeField]
        private Transform stockContent;
        [SerializeField]
        private Button plantSeedMenu;
        [SerializeField]
        private Image plantSeedBg;
        [SerializeField]
        private Transform plantSeedContent;
        [SerializeField]
        private Button fishSeedMenu;
        [SerializeField]
        private Image fishSeedBg;
        [SerializeField]
        private Transform fishSeedContent;
        [SerializeField]
        private Button plantStockMenu;
        [SerializeField]
        private Image plantStockBg;
        [SerializeField]
        private Transform plantStockContent;
        [SerializeField]
        private Button fishStockMenu;
        [SerializeField]
        private Image fishStockBg;
        [SerializeField]
        private Transform fishStockContent;
        /// <summary>
        /// Tab backgrounds use one pair of colors and sub-menu backgrounds use another; the active
        /// menu color has the same values as the inactive tab color.
        /// </summary>
        private UE.Color colorActiveTab = new UE.Color(0.04f, 0.4f, 0.49f,1f);
        private UE.Color colorDeactiveTab = new UE.Color(0.05f, 0.255f, 0.294f, 1);
        private UE.Color colorActiveMenu = new UE.Color(0.05f, 0.255f, 0.294f, 1); 
        private UE.Color colorDeactiveMenu = new UE.Color(0.141f, 0.145f, 0.145f, 1);
        protected override void onAwake()
        {
            base.onAwake();
            seedTab.OnClick(onClickTabSeed);
            stockTab.OnClick(onClickTabStock);
            logoutBtn.OnClick(closeMachine);

            plantSeedMenu.OnClick(onClickMenuPlantSeed);
            plantStockMenu.OnClick(onClickMenuPlantStock);
            fishSeedMenu.OnClick(onClickMenuFishSeed);
            fishStockMenu.OnClick(onClickMenuFishStock);
            // Raycasting starts off, so the panel takes no clicks until openMachine turns it on.
            graphicRaycaster.enabled = false;
        }
        protected override void onStart()
        {
            base.onStart();
            findCamera();
            
            // under default
            onClickTabSeed();
            onClickMenuPlantSeed();
            
        }
        #region __PRIVATES__
        /// <summary>
        /// Switching tabs always resets that tab's sub-menu to the plant entry, whatever was chosen
        /// there before.
        /// </summary>
        private void onClickTabStock()
        {
            onDeactiveTabSeed();
            onActiveTabStock();

            onClickMenuPlantStock();
        }
        private void onClickTabSeed()
        {
            onDeactiveTabStock();
            onActiveTabSeed();

            onClickMenuPlantSeed();
        }
        /// <summary>
        /// A menu click turns off only its sibling in the same tab; the menu states of the other
        /// tab are left as they were.
        /// </summary>
        private void onClickMenuPlantSeed()
        {
            onDeactiveMenuFishSeed();
            onActiveMenuPlantSeed();
        }
        private void onClickMenuPlantStock()
        {
            onDeactiveMenuFishStock();
            onActiveMenuPlantStock();
        }
        private void onClickMenuFishSeed()
        {
            onDeactiveMenuPlantSeed();
            onActiveMenuFishSeed();
        }
        private void onClickMenuFishStock()
        {
            onDeactiveMenuPlantStock();
            onActiveMenuFishStock();
        }
        #endregion
        #region __ACTIVE__
        private void onActiveMenuPlantSeed()
        {
            plantSeedBg.color = colorActiveMenu;
            plantSeedContent.gameObject.SetActive(true);
        }
        private void onDeactiveMenuPlantSeed()
        {
            plantSeedBg.color = colorDeactiveMenu;
            plantSeedContent.gameObject.SetActive(false);
        }
        private void onActiveMenuFishSeed()
        {
            fishSeedBg.color = colorActiveMenu;
            fishSeedContent.gameObject.SetActive(true);
        }
        private void onDeactiveMenuFishSeed()
        {
            fishSeedBg.color = colorDeactiveMenu;
            fishSeedContent.gameObject.SetActive(false);
        }
        private void onActiveMenuPlantStock()
        {
            plantStockBg.color = colorActiveMenu;
            plantStockContent.gameObject.SetActive(true);
        }
        private void onDeactiveMenuPlantStock()
        {
            plantStockBg.color = colorDeactiveMenu;
            plantStockContent.gameObject.SetActive(false);
        }
        private void onActiveMenuFishStock()
        {
            fishStockBg.color = colorActiveMenu;
            fishStockContent.gameObject.SetActive(true);
        }
        private void onDeactiveMenuFishStock()
        {
            fishStockBg.color = colorDeactiveMenu;
            fishStockContent.gameObject.SetActive(false);
        }
        public void openMachine()
        {
            // Cinemachine follows the live virtual camera with the highest priority, so 15 lets
            // this camera take over from lower ones, and 5 in closeMachine hands control to any
            // camera ranked higher.
            virtualCamera.m_Priority = 15;
            graphicRaycaster.enabled = true;
            // Unlocking the cursor lets the mouse reach the panel's buttons; closeMachine locks it
            // again.
            Cursor.lockState = CursorLockMode.None;
        }
        public void closeMachine()
        {
            virtualCamera.m_Priority = 5;
            graphicRaycaster.enabled = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
        private void onActiveTabStock()
        {
            stockBg.color = colorActiveTab;
            stockContent.gameObject.SetActive(true);
        }
        private void onDeactiveTabStock()
        {
            stockBg.color = colorDeactiveTab;
            stockContent.gameObject.SetActive(false);
        }
        private void onActiveTabSeed()
        {
            seedBg.color = colorActiveTab;
            seedContent.gameObject.SetActive(true);
        }
        private void onDeactiveTabSeed()
        {
            seedBg.color = colorDeactiveTab;
            seedContent.gameObject.SetActive(false);
        }
        #endregion
        void findCamera()
        {
            // Fills the canvas camera only when it is unset, using the camera tagged MainCamera; a
            // camera already assigned is kept.
            if (canvas.worldCamera == null)
            {
                canvas.worldCamera = UE.Camera.main;
            }
        }
    }
}
