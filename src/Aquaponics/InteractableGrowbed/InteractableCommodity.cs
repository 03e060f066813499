/*
 * Presents one grown commodity in the scene and drives its simulated growth and health. A
 * commodity transient holds the state, a DatabaseCommodity supplies names, phase prefabs and
 * scales, and a listener receives click and hold events. The server_ methods change the transient.
 * updateVisual then swaps the prefab when the growth phase index changes, rescales it otherwise,
 * and sets the sick or special indicators. Each prefab swap drops the outline, collider and
 * interactable references, and updateCollider rebuilds them. setDatabaseCommodity and setTransient
 * must be called before updateVisual, which reads both without null checks.
 */
using Aquaponics.Commodity;
using Aquaponics.FocusItemInteraction;
using Aquaponics.InteractableSystem;
using RENNOVIA.ProgressView;
using Quantum;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Language;
using Quantum.utils;
using QuickOutlineExtensions;
using UnityEngine;

namespace Aquaponics.InteractableGrowbed {
    public class InteractableCommodity : MonoObject, IHoldInteractableObjectListener, IInteractableObjectListener 
    {
        /// <summary>
        /// Status bar shown only while sick or special; when it is unassigned, refreshUISick does
        /// nothing, including the particle toggling.
        /// </summary>
        [SerializeField] private ProgressView         healthProgress;
        /// <summary>
        /// Instantiated once under the visual object the first time the commodity looks special,
        /// then only toggled active.
        /// </summary>
        [SerializeField] private GameObject           prefabParticleSpecial;
        private                  DatabaseCommodity    databaseCommodity;
        /// <summary>
        /// Taken from this object or added to the visual object; cleared on every visual
        /// replacement and rebuilt in updateCollider.
        /// </summary>
        private                  HoldInteractableObject interactableObject;
        private                  IInteractableCommodityListener commodityListener;
        private                  Outline              outline;
        /// <summary>
        /// Mirrored onto interactableObject and boxCollider whenever they exist; gates both the
        /// focus outline and clicks.
        /// </summary>
        private                  bool                 interactable;
        /// <summary>
        /// Starts at -1, so the first updateVisual builds a visual whenever the database returns
        /// any other phase index.
        /// </summary>
        private                  int                  currentGrowthPhase = -1;

        private                  ICommodityTransient   transient;
        private                  BoxCollider          boxCollider;
        private                  GameObject           visualObject;
        private                  GameObject           specialParticleObject;

        private                  string               commodityName;
        /// <summary>
        /// Kept here so an interactable created later in updateCollider receives the latest value.
        /// </summary>
        private                  float                focusDistance = 3.25f;

        protected override void onAwake()
        {
            base.onAwake();
            // Outline and interactable usually do not exist yet, so this mainly sets the flag that
            // updateCollider applies later.
            setOutline(false);
            setInteractable(false);
        }

        /// <summary>
        /// Prepares a freshly instantiated visual. Anything that needs the generated box collider
        /// runs inside the AutoBoxCollider callback rather than after the call.
        /// </summary>
        private void updateCollider()
        {
            if (visualObject == null) {
                return;
            }

            // The mesh collider is switched off, so the generated box collider is the one
            // setInteractable toggles.
            MeshCollider _meshCollider = visualObject.GetComponent<MeshCollider>();
            if (_meshCollider != null) {
                _meshCollider.enabled = false;
            }

            if (outline == null) {
                if (visualObject.TryGetComponent(out Outline _outline)) {
                    outline = _outline;
                    
                } else {
            
                    Debug.Log("[Commodity] outline NOT exists " + visualObject.name);
                    outline = visualObject.AddComponent<QuantumOutline>();
                }
            }
            
            AutoBoxCollider.generateCollider(visualObject, new Vector3(0.5f, 1, 0.5f), () => {
                
                // Checks this commodity's own object first; only if none is found is a new
                // interactable added to the visual object.
                if (TryGetComponent(out HoldInteractableObject _interactableObject)) {
                    interactableObject = _interactableObject;
                    
                } else {
                    interactableObject = visualObject.AddComponent<HoldInteractableObject>();
                }

                interactableObject.setHoldDuration(1.5f);
                interactableObject.setInteractableObjectListener(this);
                interactableObject.setFocusDistance(focusDistance);
                
                boxCollider = visualObject.GetComponent<BoxCollider>();
                // Scale comes from the database for the current type and growth, the same formula
                // updateVisual uses when the phase is unchanged.
                visualObject.transform.localScale = Vector3.one * databaseCommodity.getCurrentPhaseScale(getIdType(), getGrowthPercent());

                // Reapplies the stored flag so the new interactable and collider match the state
                // set before the swap.
                setInteractable(isInteractable());
                // The priority tag lived on the replaced object, so a sick commodity has to be
                // re-tagged.
                updateInteractablePriority();
            });
        }

        public void setInteractableCommodityListener(IInteractableCommodityListener _interactableCommodityListener) {
            commodityListener = _interactableCommodityListener;
        }

        /// <summary>
        /// Either setter can be called first; the name is resolved by whichever one runs once both
        /// values exist.
        /// </summary>
        public void setDatabaseCommodity(DatabaseCommodity _databaseCommodity)
        {
            databaseCommodity = _databaseCommodity;
            if (transient != null) {
                updateCommodityName(transient);
            }
        }

        /// <summary>
        /// Outline only appears while interactable; disableInteract also removes it.
        /// </summary>
        public void onFocus(float _distance)
        {
            if (interactable == false) {
                return;
            }

            setOutline(true);
        }
        
        public void onLostFocus() {
            setOutline(false);
        }

        public void onClick(EInteractionType _interactionType) 
        {
            if (interactable == false) {
                return;
            }

            commodityListener?.onClickCommodity(this);
        }

        /// <summary>
        /// Needs a transient; the text uses commodityName as last resolved by updateCommodityName.
        /// </summary>
        public string getFocusedMessage()
        {
            // if sick : Hold to remove
            if (isSick()) { return OverlayInfoCreator.getHoldToRemoveCommodity(commodityName); }
            
            // defaultly : Harvest
            return OverlayInfoCreator.getClickCommodityToHarvest(commodityName, transient.isSpecial());
        }
        
        public void enableInteract()
        {
            setInteractable(true);
        }

        public void disableInteract()
        {
            setInteractable(false);
            setOutline(false);
        }

        /// <summary>
        /// Before the first visual exists, only the flag is stored; updateCollider applies it once
        /// the objects are created.
        /// </summary>
        private void setInteractable(bool _interactable)
        {
            interactable = _interactable;
            if (interactableObject != null) {
                interactableObject.setActive(_interactable);
            }

            if (boxCollider != null) {
                boxCollider.enabled = _interactable;
            }
        }
        
        public bool isInteractable() { 
            return interactable; 
        }

        private void setOutline(bool _value) {
            if (outline == null) {
                return;
            }

            outline.enabled = _value;
        }
        
        /// <summary>
        /// A null transient is stored without the name or priority refresh.
        /// </summary>
        public void setTransient(ICommodityTransient _transient)
        {
            transient = _transient;
            if (transient != null) 
            {
                updateCommodityName(transient);
                updateInteractablePriority();
            }
        }

        // VIEW FUNCTIONS

        private void updateCommodityName(ICommodityTransient _transient)
        {
            // An id of -1 skips the lookup and leaves the previous name in place.
            int _idType = _transient.getPersistentId();
            if (_idType != -1 && databaseCommodity != null) {
                commodityName = databaseCommodity.getCommodityName(_idType).translate();
            }
        }

        public int getIdType() 
        { 
            return transient.getPersistentId(); 
        }

        private float getGrowthPercent() 
        { 
            return transient.getGrowthPercent(); 
        }

        /// <summary>
        /// Growth is held below the harvest threshold when boosted health is under 30. Example:
        /// rate 0.05, minHarvest 0.6, growth 0.5 gives a cap of max(0.55, 0.5) = 0.55, so growth
        /// reaches 0.55 and then stays there on later ticks until health recovers.
        /// </summary>
        public void server_updateGrowth(float _nutrientPercentageEffect, float _specialCommodityPercentageEffect)
        {
            float _currentHealth = transient.getHealth();
            float _currentHealthWithNutrient = getCurrentHealthWithNutrient(_nutrientPercentageEffect, _currentHealth);
            bool _postpone = _currentHealthWithNutrient < 30;

            float _currentGrowth = transient.getGrowthPercent();
            float _growthRate = transient.getGrowthRate();
            float _minHarvest = transient.getMinHarvestPercent();
            // Growth already past the cap is held where it is, not lowered.
            float _maxGrowth = _postpone ? Mathf.Max(_minHarvest - _growthRate, _currentGrowth) : 1;
            float _newGrowthValue = Mathf.Clamp(_currentGrowth + _growthRate, 0, _maxGrowth);
            
            // special check
            if (_newGrowthValue >= 0.95f && _newGrowthValue < _maxGrowth && transient.isSpecial() == false
                && trySetSpecial(_specialCommodityPercentageEffect)) 
            {
                showVisualSpecial();
            }
            
            // Written after the special roll, so the roll sees the new value without the transient
            // yet holding it.
            transient.setGrowthPercent(_newGrowthValue);
        }

        /// <summary>
        /// Does nothing once sick. Below the phase-0 growth limit, boosted health of 30 or less
        /// first rolls for sickness. If that roll fails, raw health drops by growthRate × 100, so a
        /// rate of 0.05 removes 5 points. Health is never raised here.
        /// </summary>
        public void server_updateHealth(float _nutrientPercentageEffect) 
        {
            if (transient.isSick() == false) 
            {
                float _currentHealth = transient.getHealth();
                float _currentHealthWithNutrient = getCurrentHealthWithNutrient(_nutrientPercentageEffect, _currentHealth);
                float _currentGrowth = transient.getGrowthPercent();
                float _toHarvestPercent = databaseCommodity.getMaxGrowthOnPhase(getIdType(), 0);

                bool _lowHealth = _currentHealthWithNutrient <= 30 && _currentGrowth < _toHarvestPercent;
                if (_lowHealth && trySetSick(_currentHealthWithNutrient) == false) 
                {
                    float _healthDecrease = transient.getGrowthRate() * 100;
                    reduceHealth(_currentHealth, _healthDecrease);
                }
            }
        }

        /// <summary>
        /// Nutrients add up to 30 points for comparison only. Example: health 20 with effect 50
        /// gives 20 + 30 × 0.5 = 35. Nothing is stored.
        /// </summary>
        private static float getCurrentHealthWithNutrient(float _nutrientPercentageEffect, float _currentHealth) {
            return _currentHealth + 30 * (_nutrientPercentageEffect / 100);
        }

        // SPECIAL FUNCTIONS
        private bool trySetSpecial(float _specialCommodityPercentageEffect) 
        {
            bool _randomized = isRandomizedSpecial(_specialCommodityPercentageEffect);
            if (_randomized) {
                transient.setQualityState(ECommodityQualityState.Special);
                return true;
            }
            
            return false;
        }
        
        private bool isRandomizedSpecial(float _specialCommodityPercentageEffect) 
        {
            // Base 5 percent plus the bonus, clamped. An effect of 10 gives a 15 percent chance
            // per eligible tick.
            float _percentage = 5 + _specialCommodityPercentageEffect;
            _percentage = Mathf.Clamp(_percentage, 0, 100);

            return Random.Range(0f, 100f) < _percentage;
        }

        private void showVisualSpecial() 
        {
            if (visualObject != null) 
            {
                // Uses the world-space bounds of the first child Renderer found, so it requires
                // the visual to have one.
                float _height = visualObject.GetComponentInChildren<Renderer>().bounds.size.y * 0.9f; // 90% of plant size
                if (specialParticleObject == null) {
                    specialParticleObject = Instantiate(prefabParticleSpecial, visualObject.transform);
                    
                } else {
                    specialParticleObject.SetActive(true);
                }
                
                specialParticleObject.transform.localPosition = new Vector3(0, _height, 0);
            }
        }

        private void hideVisualSpecial() {
            if (visualObject != null && specialParticleObject != null) {

                specialParticleObject.SetActive(false);
            }
        }
        
        private bool trySetSick(float _healthWithNutrient) 
        {
            bool _randomized = isRandomizedSick(_healthWithNutrient);
            if (_randomized) {
                // Re-tags immediately so the sick commodity wins hit selection without waiting for
                // a visual rebuild.
                transient.setSick(true);
                updateInteractablePriority();
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// The trigger ranks hits by InteractablePriority.getPriorityNumber of the collider tag.
        /// The tag is only ever set here, never reverted.
        /// </summary>
        private void updateInteractablePriority() {
            if (isSick() && interactableObject) {
                interactableObject.tag = "IS-Priority1";
            }
        }

        /// <summary>
        /// Boosted health below 10 always turns sick. Otherwise the chance is (30 − health)
        /// percent: 25 gives 5 percent, and 30 gives 0.
        /// </summary>
        private bool isRandomizedSick(float _healthWithNutrient)
        {
            if (_healthWithNutrient < 10) {
                return true;
            }
            
            float _unhealthyPercentage = 30 - _healthWithNutrient;
            return Random.Range(0f, 100f) < _unhealthyPercentage;
        }

        private void reduceHealth(float _currentHealth, float _healthDecrease)
        {
            float _newHealth = Mathf.Clamp(_currentHealth - _healthDecrease, 0, 100);
            transient.setHealth(_newHealth);
        }

        /// <summary>
        /// A phase change rebuilds the visual; otherwise only the scale is refreshed. The
        /// indicators are re-evaluated on every call.
        /// </summary>
        public void updateVisual()
        {
            int _growthPhaseIndex = databaseCommodity.getCurrentGrowthPhase(getIdType(), getGrowthPercent());
            if (_growthPhaseIndex != currentGrowthPhase) {
                currentGrowthPhase = _growthPhaseIndex;
                replaceVisualObject();
                
            } else {
                visualObject.transform.localScale = Vector3.one * databaseCommodity.getCurrentPhaseScale(getIdType(), getGrowthPercent());
            }

            refreshUISick();
        }
        
        /// <summary>
        /// Sick takes precedence over special, and hides the special particle even on a special
        /// commodity.
        /// </summary>
        private void refreshUISick() 
        {
            if (healthProgress != null) 
            {
                if (isSick()) {
                    healthProgress.setSpecialStatus(false);
                    healthProgress.setWarningStatus(true);
                    healthProgress.show();
                    hideVisualSpecial();
                    
                } else if (isSpecial()) {
                    healthProgress.setWarningStatus(false);
                    healthProgress.setSpecialStatus(true);
                    healthProgress.show();
                    showVisualSpecial();
                    
                } else {
                    hideVisualSpecial();
                    healthProgress.hide();
                }
            }
        }

        /// <summary>
        /// The old visual's rotation is kept so a phase change does not spin the plant. The cached
        /// components are nulled because they belonged to the destroyed object.
        /// </summary>
        private void replaceVisualObject()
        {
            Quaternion _prevRotation = Quaternion.identity;
            if (visualObject != null) 
            {
                _prevRotation = visualObject.transform.localRotation;
                
                outline = null;
                boxCollider = null;
                interactableObject = null;
                Destroy(visualObject);
                visualObject = null;
            }

            float _growthPercent = getGrowthPercent();
            int _idType = getIdType();
            bool _isPlant = databaseCommodity.isPlant(_idType);
            GameObject _newVisualObject = Instantiate(databaseCommodity.getCurrentPhasePrefab(_idType, _growthPercent), transform);

            // Random yaw is given only to plants, and only when there was no earlier visual or its
            // rotation was exactly identity.
            if (_prevRotation == Quaternion.identity) {
                if (_isPlant) {
                    _newVisualObject.transform.localRotation = Quaternion.Euler(0f, Random.Range(-180f, 180f), 0f);
                }
            }

            visualObject = _newVisualObject;
            updateCollider();
        }
        
        public bool isSick() 
        { 
            return transient.isSick(); 
        }
        
        public bool isSpecial() 
        { 
            return transient.isSpecial(); 
        }

        public bool isReadyToHarvest() {
            return transient.isReadyToHarvest();
        }
        
        public CommodityTransient getTransient() {
            // Throws InvalidCastException if the transient is some other ICommodityTransient
            // implementation.
            return (CommodityTransient) transient;
        }

        public Transform getTransform() {
            return transform;
        }

        public void setFocusDistance(float _focusDistance) {
            focusDistance = _focusDistance;
            if (interactableObject != null) {
                interactableObject.setFocusDistance(focusDistance);
            }
        }

        public void destroyObject() { 
            Destroy(gameObject);
        }

        // hold interactable commodity - listener

        public void onStartHold(EInteractionType _interactionType) {
            // Hold events are forwarded without the interactable check that onFocus and onClick
            // apply.
            commodityListener?.onStartHoldCommodity(this);
        }

        public void onCancelHold(EInteractionType _interactionType) {
            commodityListener?.onCancelHoldCommodity(this);
        }

        public void onPerformHold(EInteractionType _interactionType) {
            commodityListener?.onPerformHoldCommodity(this);
        }

        public void onUpdateHold(EInteractionType _interactionType, float _normalizedPercentage) {
            commodityListener?.onUpdateHoldCommodity(this, _normalizedPercentage);
        }
    }
}
