/*
 * Keeps two copies of every setting: a baseline loaded from PlayerPrefs and a working copy that
 * the widgets edit. Each widget handler writes to the working copy and applies it to the game at
 * once: sound volumes, language, camera sensitivity, quality level and FPS limit. The Apply button
 * is enabled only while the two copies differ. Apply writes the working copy to PlayerPrefs,
 * reports it to the tracker and makes it the new baseline; Back hides the panel and restores and
 * reapplies the baseline; Default loads fixed defaults as an unsaved preview. Widget listeners are
 * added in onShow and removed in onHide.
 */
using System;
using System.Collections.Generic;
using Aquaponics.Player;
using Aquaponics.Setting.Scripts;
using Newtonsoft.Json.Linq;
using Quantum.Core.Common;
using Quantum.Core.View;
using Quantum.Seed.Extensions;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class SettingView : CanvasView, ILangSubscriber {
	/// <summary>
	/// List order maps choice-container positions to EQuality: position 0 is Low, 1 is Medium and 2
	/// is High. The quality handler stores the enum's int value, and getQualityIndex turns it back
	/// into a position, returning -1 for an enum value that is not in this list.
	/// </summary>
	private readonly List<EQuality> qualities = new List<EQuality>()
	{
		EQuality.Low, EQuality.Medium, EQuality.High
	};

	[SerializeField]
	private TMP_Text settingTitle_txt;

	[SerializeField]
	private Button applySetting_btn;

	[SerializeField]
	private TMP_Text applySetting_txt;

	[SerializeField]
	private Button closeSetting_btn;

	[SerializeField]
	private Button defaultSetting_btn;

	[SerializeField]
	private TMP_Text defaultSetting_txt;

	[Header("Audio Settings")]
	[SerializeField]
	private TMP_Text audioTitle_txt;

	[SerializeField]
	private TMP_Text masterVolume_txt;

	[SerializeField]
	private Slider masterVolume_slider;

	[SerializeField]
	private TMP_Text bgmVolume_txt;

	[SerializeField]
	private Slider bgmVolume_slider;

	[SerializeField]
	private TMP_Text sfxVolume_txt;

	[SerializeField]
	private Slider sfxVolume_slider;

	[SerializeField]
	private TMP_Text ambientVolume_txt;

	[SerializeField]
	private Slider ambientVolume_slider;

	[Header("Graphic Settings")]
	[SerializeField]
	private TMP_Text graphicTitle_txt;

	[SerializeField]
	private TMP_Text quality_txt;

	[SerializeField]
	private TMP_Text qualityLow_txt;

	[SerializeField]
	private TMP_Text qualityMed_txt;

	[SerializeField]
	private TMP_Text qualityHigh_txt;

	[SerializeField]
	private SettingsChoiceContainer quality_sc;

	[SerializeField]
	private TMP_Text fog_txt;

	[SerializeField]
	private TMP_Text fogOn_txt;

	[SerializeField]
	private TMP_Text fogOff_txt;

	[SerializeField]
	private SettingsChoiceContainer fog_sc;

	[Header("Gameplay Settings")]
	[SerializeField]
	private TMP_Text gameplayTitle_txt;

	[SerializeField]
	private TMP_Text cameraSensitivity_txt;

	[SerializeField]
	private Slider cameraSensitivity_slider;

	[SerializeField]
	private TMP_Text fieldOfView_txt;

	[SerializeField]
	private Slider fieldOfView_slider;

	[SerializeField]
	private TMP_Text maxFps_txt;

	[SerializeField]
	private TMP_Dropdown maxFps_dropdown;

	[SerializeField]
	private TMP_Text language_txt;

	[SerializeField]
	private TMP_Dropdown language_dropdown;

	[SerializeField]
	private TMP_Text walkingEffect_txt;

	[SerializeField]
	private SettingsChoiceContainer walkingEffect_sc;



	/// <summary>
	/// Working copy, written by the widget handlers and read by every apply method and by
	/// saveSettings. Every key here must also exist in oldSettingsValues, because
	/// isAnySettingsChanged indexes that dictionary with these keys.
	/// </summary>
	private Dictionary<string, JToken> settingsValues;
	/// <summary>
	/// Baseline of the last saved values. It is filled once from PlayerPrefs and replaced only by
	/// Apply; Back copies it over the working copy.
	/// </summary>
	private Dictionary<string, JToken> oldSettingsValues;

	protected override void onAwake() {
		base.onAwake();
		oldSettingsValues = new Dictionary<string, JToken>();
		settingsValues = new Dictionary<string, JToken>();
	}

	protected override void onStart() {
		base.onStart();
		hide();
		// Must run before updateSettingsUI and refreshTranslatedTexts, which index settingsValues
		// and would throw KeyNotFoundException on an empty dictionary.
		initSettingsValues();
		updateSettingsUI();

		// updateSettingsUI uses SetValueWithoutNotify, so no handler runs from it. These calls
		// push the stored volume, language, sensitivity, quality and FPS limit into the game at startup.
		onMasterVolumeChanged(masterVolume_slider.value);
		onBGMVolumeChanged(bgmVolume_slider.value);
		onSFXVolumeChanged(sfxVolume_slider.value);
		onAmbientVolumeChanged(ambientVolume_slider.value);
		onLanguageChanged(language_dropdown.value);
		onCameraSensitivityChanged(cameraSensitivity_slider.value);
		applyGraphicQualityChange();
		applyLimitFPSChange();

		// Paired with the unsubscribe in OnDestroy.
		Seed.Lang.subscribe(this);
		refreshTranslatedTexts();
	}

	private void OnDestroy() {
		Seed.Lang.unsubscribe(this);
	}

	protected override void onShow() {
		// Listeners are added on every show and removed in onHide, so handlers do not stack up
		// across repeated shows. updateSettingsUI runs after them without firing handlers, because
		// it sets values without notify; the exception is the language dropdown refresh, which
		// assigns value directly.
		initSettingListeners();
		updateSettingsUI();
		base.onShow();

		// The input action closes the panel through the same path as the close button, so
		// unapplied changes are rolled back either way.
		InputManager.UI.CloseSettings.started += onClickCloseSettings;
		DDOLSingleton<PlayerStateManager>.getInstance().addActiveState(EPlayerState.OpenSettings);
		refreshTranslatedTexts();
	}

	private void onClickCloseSettings(InputAction.CallbackContext _obj) {
		onClickBackSettings();
	}
	
	protected override void onHide() {
		DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.OpenSettings);
		InputManager.UI.CloseSettings.started -= onClickCloseSettings;
		
		// Clears the UI selection so a widget on the hidden panel does not stay selected.
		EventSystem.current.SetSelectedGameObject(null);
		removeSettingsListeners();
		base.onHide();
	}

	private void initSettingListeners() {
		closeSetting_btn.OnClick(onClickBackSettings);
		defaultSetting_btn.OnClick(onClickDefaultSettings);
		applySetting_btn.OnClick(onClickApplySettings);

		masterVolume_slider.onValueChanged.AddListener(onMasterVolumeChanged);
		bgmVolume_slider.onValueChanged.AddListener(onBGMVolumeChanged);
		sfxVolume_slider.onValueChanged.AddListener(onSFXVolumeChanged);
		ambientVolume_slider.onValueChanged.AddListener(onAmbientVolumeChanged);

		// The range is set on each show, and the slider clamps its value to it, so sensitivity
		// stays between 0.1 and 2 while the panel is open.
		cameraSensitivity_slider.minValue = 0.1f;
		cameraSensitivity_slider.maxValue = 2f;
		cameraSensitivity_slider.onValueChanged.AddListener(onCameraSensitivityChanged);
		quality_sc.onChanged += onQualityChanged;
		language_dropdown.onValueChanged.AddListener(onLanguageChanged);
		maxFps_dropdown.onValueChanged.AddListener(onLimitFPSChanged);
	}

	private void removeSettingsListeners() {
		// RemoveAllListeners drops every runtime listener on these buttons, not only the ones
		// added in initSettingListeners.
		closeSetting_btn.onClick.RemoveAllListeners();
		defaultSetting_btn.onClick.RemoveAllListeners();
		applySetting_btn.onClick.RemoveAllListeners();

		masterVolume_slider.onValueChanged.RemoveListener(onMasterVolumeChanged);
		bgmVolume_slider.onValueChanged.RemoveListener(onBGMVolumeChanged);
		sfxVolume_slider.onValueChanged.RemoveListener(onSFXVolumeChanged);
		ambientVolume_slider.onValueChanged.RemoveListener(onAmbientVolumeChanged);
		cameraSensitivity_slider.onValueChanged.RemoveListener(onCameraSensitivityChanged);
		quality_sc.onChanged -= onQualityChanged;
		language_dropdown.onValueChanged.RemoveListener(onLanguageChanged);
		maxFps_dropdown.onValueChanged.RemoveListener(onLimitFPSChanged);
	}

	/// <summary>
	/// Add throws on duplicate keys, so this method runs only once, from onStart. Keys missing from
	/// PlayerPrefs take these defaults, which match resetSettingsValues: for example BGM 0.25,
	/// quality 2 and FPS limit 120.
	/// </summary>
	private void initSettingsValues() {
		oldSettingsValues.Add(SettingKey.ActiveLanguage, PlayerPrefs.GetString(SettingKey.ActiveLanguage, "English"));
		oldSettingsValues.Add(SettingKey.MasterVolume, PlayerPrefs.GetFloat(SettingKey.MasterVolume, 0.8f));
		oldSettingsValues.Add(SettingKey.BGMVolume, PlayerPrefs.GetFloat(SettingKey.BGMVolume, 0.25f));
		oldSettingsValues.Add(SettingKey.SFXVolume, PlayerPrefs.GetFloat(SettingKey.SFXVolume, 0.8f));
		oldSettingsValues.Add(SettingKey.AmbientVolume, PlayerPrefs.GetFloat(SettingKey.AmbientVolume, 0.8f));
		oldSettingsValues.Add(SettingKey.GraphicQuality, PlayerPrefs.GetInt(SettingKey.GraphicQuality, 2));
		oldSettingsValues.Add(SettingKey.CameraSensitivity, PlayerPrefs.GetFloat(SettingKey.CameraSensitivity, 1f));
		oldSettingsValues.Add(SettingKey.LimitFPS, PlayerPrefs.GetInt(SettingKey.LimitFPS, 120));
        

		// The working copy starts with the same token references as the baseline. Handlers replace
		// entries rather than mutating tokens, so the baseline is unaffected by edits.
		foreach (KeyValuePair<string, JToken> pair in oldSettingsValues) {
			settingsValues.Add(pair.Key, pair.Value);
		}
	}

	/// <summary>
	/// Pushes the working copy into the widgets without raising their change events. The language
	/// options are rebuilt first, so the index from getIndexLanguage has an entry to select.
	/// </summary>
	private void updateSettingsUI() {
		masterVolume_slider.SetValueWithoutNotify(settingsValues[SettingKey.MasterVolume].Value<float>());
		bgmVolume_slider.SetValueWithoutNotify(settingsValues[SettingKey.BGMVolume].Value<float>());
		sfxVolume_slider.SetValueWithoutNotify(settingsValues[SettingKey.SFXVolume].Value<float>());
		ambientVolume_slider.SetValueWithoutNotify(settingsValues[SettingKey.AmbientVolume].Value<float>());
		refreshLanguageDropdownList();
		int index = Seed.Lang.getIndexLanguage(settingsValues[SettingKey.ActiveLanguage].Value<string>());
		language_dropdown.SetValueWithoutNotify(index);
		// IndexOf returns -1 when the stored limit is not one of the list entries.
		var indx= ConstantSetting.LIST_LIMIT_FPS.IndexOf(settingsValues[SettingKey.LimitFPS].Value<int>());
		maxFps_dropdown.SetValueWithoutNotify(indx);

		int qualityIndex = getQualityIndex((EQuality) settingsValues[SettingKey.GraphicQuality].Value<int>());
		quality_sc.setValueWithoutNotify(qualityIndex);
		
		cameraSensitivity_slider.SetValueWithoutNotify(settingsValues[SettingKey.CameraSensitivity].Value<float>());
	}

	private void updateApplyBtnState() {
		if (isAnySettingsChanged()) {
			setActiveApplyBtn(true);
		} else {
			setActiveApplyBtn(false);
		}
	}

	/// <summary>
	/// Returns true as soon as one key's JTokenUtil.compare result is non-zero. When the copies are
	/// identical, for example right after Apply, it returns false and the Apply button is disabled.
	/// </summary>
	private bool isAnySettingsChanged() {
		foreach (KeyValuePair<string, JToken> pair in settingsValues) {
			if (JTokenUtil.compare(oldSettingsValues[pair.Key], pair.Value) != 0) {
				return true;
			}
		}

		return false;
	}

	private int getQualityIndex(EQuality _quality) {
		return qualities.IndexOf(_quality);
	}

	/// <summary>
	/// An index at or past the end of the list is ignored. The chosen limit takes effect
	/// immediately, not only when Apply is pressed.
	/// </summary>
	private void onLimitFPSChanged(int _index) {
		var limitFpsList = ConstantSetting.LIST_LIMIT_FPS;
		if (_index >= limitFpsList.Count) return;
		
		var limitFPS = limitFpsList[_index];
		settingsValues[SettingKey.LimitFPS] = limitFPS;
		applyLimitFPSChange();
		updateApplyBtnState();
	}

	private void applyLimitFPSChange() {
		int limitFPS = settingsValues[SettingKey.LimitFPS].Value<int>();
		// A stored 0 is passed to FPSLimiter as -1; any other value passes through unchanged, so
		// 120 stays 120.
		if (limitFPS == 0) {
			limitFPS = -1;
		}
		FPSLimiter.setLimitFPS(limitFPS);
	}

	private void onLanguageChanged(int _index) {
		var languages = Seed.Lang.getLanguages();
		// Uses the same out-of-range guard as the FPS handler; the language is stored by name, not
		// by index.
		if (_index >= languages.Count) return;
		
		var lang = languages[_index];
		settingsValues[SettingKey.ActiveLanguage] = lang;
		applyLanguageChange();
		updateApplyBtnState();
	}

	private void applyLanguageChange() {
		var lang = settingsValues[SettingKey.ActiveLanguage].Value<string>();
		Seed.Lang.setActiveLanguage(lang);
	}

	private void onFogChanged(int _obj) {
	}

	private void onWalkingEffectChanged(int _index) {
	}

	private void onQualityChanged(int _index) {
		// Converts the container position to the enum's int before storing; for example, position
		// 1 stores (int)EQuality.Medium.
		settingsValues[SettingKey.GraphicQuality] = (int) qualities[_index];
		applyGraphicQualityChange();
		updateApplyBtnState();
	}

	private void applyGraphicQualityChange() {
		EQuality quality = EQuality.High;
		EQuality result;
		// The stored token is converted to a string and parsed as EQuality. A numeric string such
		// as "2" also parses, because Enum.TryParse accepts numbers. If parsing fails, High is
		// used.
		if (Enum.TryParse((string) settingsValues[SettingKey.GraphicQuality], out result)) {
			quality = result;
		}

		QualitySettings.SetQualityLevel((int)quality);
	}

	private void onFieldOfViewChanged(float _value) {
	}

	/// <summary>
	/// Rounds to one decimal place: 1.26 becomes 12.6, then 13, then 1.3.
	/// </summary>
	private float getRoundSingleDecimal(float _value) {
		return Mathf.Round(_value * 10) / 10f;
	}
	
	private void onCameraSensitivityChanged(float _value) {
		// Rounding happens before storing, so the label, the saved value and the change check all
		// see 1.3 rather than 1.26.
		_value = getRoundSingleDecimal(_value);
		updateCameraSensitivityText(_value);
		settingsValues[SettingKey.CameraSensitivity] = _value;
		applyCameraSensitivity();
		updateApplyBtnState();
	}

	private void applyCameraSensitivity() {
		float sensitivity = settingsValues[SettingKey.CameraSensitivity].Value<float>();

		// Returns without effect when there is no network manager, local player or
		// ThirdPersonController, for example at startup before a player exists. The value stays in
		// settingsValues and is applied by a later change, Back or Default.
		var networkManager = Seed.NetworkManager;
		if (networkManager == null) {
			return;
		}
		
		var localPlayer = networkManager.getLocalPlayer();
		if (localPlayer == null) {
			return;
		}

		if (localPlayer.TryGetComponent<ThirdPersonController>(out var thirdPersonController)) {
			thirdPersonController.setMouseSensitivity(sensitivity);
		}
	}

	private void onAmbientVolumeChanged(float _value) {
		// All volume handlers follow the same pattern: store the value, refresh the label, reapply
		// every channel, then recheck the Apply button.
		settingsValues[SettingKey.AmbientVolume] = _value;
		updateVolumeText(ambientVolume_txt, "Ambient Volume ({NUM_1}%)", _value);
		applyVolumeChange();
		updateApplyBtnState();
	}

	private void onSFXVolumeChanged(float _value) {
		settingsValues[SettingKey.SFXVolume] = _value;
		updateVolumeText(sfxVolume_txt, "SFX Volume ({NUM_1}%)", _value);
		applyVolumeChange();
		updateApplyBtnState();
	}

	private void onBGMVolumeChanged(float _value) {
		settingsValues[SettingKey.BGMVolume] = _value;
		updateVolumeText(bgmVolume_txt, "BGM Volume ({NUM_1}%)", _value);
		applyVolumeChange();
		updateApplyBtnState();
	}

	private void onMasterVolumeChanged(float _value) {
		Debug.Log("master volume: " + _value);
		settingsValues[SettingKey.MasterVolume] = _value;
		updateVolumeText(masterVolume_txt, "Master Volume ({NUM_1}%)", _value);
		applyVolumeChange();
		updateApplyBtnState();
	}

	/// <summary>
	/// Each channel's effective volume is master times the channel value; for example, master 0.8
	/// and BGM 0.25 give 0.2. All three channels are set on every call, so a change to master
	/// rescales each of them.
	/// </summary>
	private void applyVolumeChange() {
		float masterVolume = settingsValues[SettingKey.MasterVolume].Value<float>();
		float bgmVolume = masterVolume * settingsValues[SettingKey.BGMVolume].Value<float>();
		float sfxVolume = masterVolume * settingsValues[SettingKey.SFXVolume].Value<float>();
		float ambientVolume = masterVolume * settingsValues[SettingKey.AmbientVolume].Value<float>();
		DDOLSingleton<Quantum.Seed.Modules.Sound.SoundManager>.getInstance().setVolume("BGM", bgmVolume);
		DDOLSingleton<Quantum.Seed.Modules.Sound.SoundManager>.getInstance().setVolume("SFX", sfxVolume);
		DDOLSingleton<Quantum.Seed.Modules.Sound.SoundManager>.getInstance().setVolume("AMBIENT", ambientVolume);
	}

	/// <summary>
	/// Order matters here. Saving and tracking read the working copy; copying it over the baseline
	/// then makes the two equal, so updateApplyBtnState disables Apply.
	/// </summary>
	private void onClickApplySettings() {
		saveSettings();
		sendTrackerApplySettings();
		copyValues(settingsValues, oldSettingsValues);
		updateApplyBtnState();
	}

	private void onClickDefaultSettings() {
		// Defaults are applied as a preview against the saved baseline. PlayerPrefs is written only
		// by saveSettings, which only Apply calls; Back rolls the defaults back.
		resetSettingsValues();
		updateSettingsUI();
		applyAllSettingsChange();
		updateApplyBtnState();
	}

	private void onClickBackSettings() {
		// The panel is hidden first. resetSettings then restores the baseline only if something
		// differs, reapplying it so live previews such as a volume or language change are undone.
		hide();
		resetSettings();
	}

	/// <summary>
	/// Translates the key, then replaces {NUM_1} with the value as a rounded percentage: 0.254
	/// becomes 25.4, which is shown as 25.
	/// </summary>
	private void updateVolumeText(TMP_Text _textfield, string _languageKey, float _value) {
		_textfield.text = Seed.Lang
			.translate(_languageKey)
			.Replace("{NUM_1}", Mathf.RoundToInt(_value * 100).ToString());
	}

	private void setActiveApplyBtn(bool _value) {
		applySetting_btn.interactable = _value;
	}

	private void sendTrackerApplySettings() {
		// The dictionary is serialized as one JSON object with one property per setting key.
		JObject jo = JObject.FromObject(settingsValues);
		Seed.Tracker.track(EEventTracker.APPLY_SETTINGS, jo);
	}

	/// <summary>
	/// Writes by key, so keys in the target that are missing from the source keep their values.
	/// Token references are assigned, so both dictionaries then hold the same token objects.
	/// </summary>
	private void copyValues(Dictionary<string, JToken> _fromSettings, Dictionary<string, JToken> _toSettings) {
		foreach (KeyValuePair<string, JToken> pair in _fromSettings) {
			_toSettings[pair.Key] = pair.Value;
		}
	}

	private void saveSettings() {
		PlayerPrefs.SetString(SettingKey.ActiveLanguage, settingsValues[SettingKey.ActiveLanguage].Value<string>());
		PlayerPrefs.SetFloat(SettingKey.MasterVolume, settingsValues[SettingKey.MasterVolume].Value<float>());
		PlayerPrefs.SetFloat(SettingKey.BGMVolume, settingsValues[SettingKey.BGMVolume].Value<float>());
		PlayerPrefs.SetFloat(SettingKey.SFXVolume, settingsValues[SettingKey.SFXVolume].Value<float>());
		PlayerPrefs.SetFloat(SettingKey.AmbientVolume, settingsValues[SettingKey.AmbientVolume].Value<float>());
		PlayerPrefs.SetInt(SettingKey.GraphicQuality, settingsValues[SettingKey.GraphicQuality].Value<int>());
		PlayerPrefs.SetFloat(SettingKey.CameraSensitivity, settingsValues[SettingKey.CameraSensitivity].Value<float>());
		PlayerPrefs.SetInt(SettingKey.LimitFPS, settingsValues[SettingKey.LimitFPS].Value<int>());
	}

	private void resetSettings() {
		// Does nothing when the copies already match, so Back after Apply, or without edits,
		// leaves the game untouched.
		if (isAnySettingsChanged()) {
			copyValues(oldSettingsValues, settingsValues);
			updateSettingsUI();
			applyAllSettingsChange();
			updateApplyBtnState();
		}
	}

	private void resetSettingsValues() {
		// Uses the same defaults as initSettingsValues. This method applies them itself, and
		// onClickDefaultSettings applies them again after updating the widgets.
		settingsValues[SettingKey.ActiveLanguage] = "English";
		settingsValues[SettingKey.MasterVolume] = 0.8f;
		settingsValues[SettingKey.BGMVolume] = 0.25f;
		settingsValues[SettingKey.SFXVolume] = 0.8f;
		settingsValues[SettingKey.AmbientVolume] = 0.8f;
		settingsValues[SettingKey.GraphicQuality] = 2;
		settingsValues[SettingKey.CameraSensitivity] = 1f;
		settingsValues[SettingKey.LimitFPS] =120;
		applyAllSettingsChange();
	}

	private void applyAllSettingsChange() {
		// Pushes every setting to the game. It is used after bulk changes, where no widget handler
		// runs because the widgets are set without notify.
		applyLanguageChange();
		applyVolumeChange();
		applyCameraSensitivity();
		applyGraphicQualityChange();
		applyLimitFPSChange();
	}


	// dropdown methods
	private void refreshLimitFPSDropdownList()
	{
		// Rebuilds the options from LIST_LIMIT_FPS, passing each entry's number through the
		// translator to get its label.
		maxFps_dropdown.options.Clear();
		var limitFpsList = ConstantSetting.LIST_LIMIT_FPS;
		for (int i = 0; i < limitFpsList.Count; i++)
		{
			var textTranslated = Seed.Lang.translate(limitFpsList[i].ToString());
			maxFps_dropdown.options.Add(new TMP_Dropdown.OptionData {text = textTranslated});
		}

		// The selection falls back from FPSLimiter's current limit to 120, and then to index 0 if
		// neither is in the list.
		var indxLimitFPS = limitFpsList.IndexOf(FPSLimiter.getCurrentLimitFPS());
		if (indxLimitFPS == -1 || indxLimitFPS > limitFpsList.Count)
			indxLimitFPS =limitFpsList.IndexOf(120);

		if (indxLimitFPS == -1 || indxLimitFPS > limitFpsList.Count)
			indxLimitFPS = 0;

		// Assigning value directly, unlike SetValueWithoutNotify, raises onValueChanged when the
		// index changes and listeners are attached.
		maxFps_dropdown.value = indxLimitFPS;
		maxFps_dropdown.captionText.text = maxFps_dropdown.options[indxLimitFPS].text;
	}
	
	/// <summary>
	/// Rebuilds every label from the translator and from settingsValues, not from the widget
	/// values, so initSettingsValues must have run first. It is called at start and on each show,
	/// and it is public because the class subscribes itself to Seed.Lang in onStart.
	/// </summary>
	public void refreshTranslatedTexts() {
		settingTitle_txt.text = Seed.Lang.translate("Settings").ToUpper();
		applySetting_txt.text = Seed.Lang.translate("Apply").ToUpper();
		defaultSetting_txt.text = Seed.Lang.translate("Default").ToUpper();

		audioTitle_txt.text = Seed.Lang.translate("Audio");
		updateVolumeText(masterVolume_txt, "Master Volume ({NUM_1}%)", settingsValues[SettingKey.MasterVolume].Value<float>());
		updateVolumeText(bgmVolume_txt, "BGM Volume ({NUM_1}%)", settingsValues[SettingKey.BGMVolume].Value<float>());
		updateVolumeText(sfxVolume_txt, "SFX Volume ({NUM_1}%)", settingsValues[SettingKey.SFXVolume].Value<float>());
		updateVolumeText(ambientVolume_txt, "Ambient Volume ({NUM_1}%)", settingsValues[SettingKey.AmbientVolume].Value<float>());

		graphicTitle_txt.text = Seed.Lang.translate("Graphics");
		quality_txt.text = Seed.Lang.translate("Quality");
		qualityLow_txt.text = Seed.Lang.translate("Low");
		qualityMed_txt.text = Seed.Lang.translate("Medium");
		qualityHigh_txt.text = Seed.Lang.translate("High");

		gameplayTitle_txt.text = Seed.Lang.translate("Gameplay");

		fog_txt.text = Seed.Lang.translate("Fog");
		fogOff_txt.text = Seed.Lang.translate("Off");
		fogOn_txt.text = Seed.Lang.translate("On");

		language_txt.text = Seed.Lang.translate("Language");
		maxFps_txt.text = Seed.Lang.translate("Max FPS");
		refreshLanguageDropdownList();
		refreshLimitFPSDropdownList();

		updateCameraSensitivityText(settingsValues[SettingKey.CameraSensitivity].Value<float>());
	}

	private void updateCameraSensitivityText(float _sensitivity) {
		// The key is translated first, then the sensitivity is inserted with one decimal, so 1
		// appears as 1.0.
		cameraSensitivity_txt.text = "Camera Sensitivity ({NUM})".translate().Replace("{NUM}", _sensitivity.ToString("F1"));
	}

	private void refreshLanguageDropdownList() {
		language_dropdown.options.Clear();
		var languages = Seed.Lang.getLanguages();
		for (int i = 0; i < languages.Count; i++) {
			var textTranslated = Seed.Lang.translate(languages[i]);
			language_dropdown.options.Add(new TMP_Dropdown.OptionData {text = textTranslated});
		}

		// The selection follows the language Seed.Lang reports as active, falling back to the
		// first entry when that language is not in the list. As with the FPS dropdown, assigning
		// value can raise onLanguageChanged if listeners are attached.
		int indx = languages.IndexOf(Seed.Lang.getActiveLanguage());
		if (indx == -1 || indx > languages.Count)
			indx = 0;

		language_dropdown.value = indx;
		language_dropdown.captionText.text = language_dropdown.options[indx].text;
	}
}
