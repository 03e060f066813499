using Aquaponics.Setting.Scripts;
using Quantum.Core.Common;
using Quantum.Seed.Modules.Player;
namespace Aquaponics.Player
{
	/// <summary>
	/// Third-person controller whose mouse sensitivity comes from the camera sensitivity setting
	/// when the local player starts, and can be changed later through setMouseSensitivity.
	/// </summary>
	public class ThirdPersonController : OnlineThirdPersonControllerLogic
	{
		public void setMouseSensitivity(float _value)
		{
			mouseSensitivity = _value;
		}

		public override void OnStartLocalPlayer()
		{
			base.OnStartLocalPlayer();
			setMouseSensitivity(SettingUtil.getCameraSensitivity());
		}
	}
}
