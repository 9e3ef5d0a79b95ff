/*
 * Runtime tuning panel. Each time it is enabled it fills input fields with gravity, jump force,
 * run speed, jetpack forces, fuel delay and special-attack timings, and writes the parsed text
 * back to the same setting when editing ends. Four buttons arm the local warrior with a weapon
 * type. The panel hides itself at Start, and it can be closed or reload the Main scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameplayCore.UI.RuntimeSettingsPanel
{
	public class UIRunSettPanel:MonoBehaviour
	{
		[SerializeField]
		private InputField _gravityInp;
		[SerializeField]
		private InputField _jumpInp;
		[SerializeField]
		private InputField _speedMoveInp;

		[SerializeField]
		private InputField _jetPackDirectionInp;
		[SerializeField]
		private InputField _jetPackUpInp;
		[SerializeField]
		private InputField _jetPackSleepTillFuel;
		
		
		
		[SerializeField]
		private Button _shotGunBtn;
		[SerializeField]
		private Button _AwpBtn;
		[SerializeField]
		private Button _kalashBtn;
		[SerializeField]
		private Button _bazookaBtn;

		
		[SerializeField]
		private InputField _spAtt_time;
		[SerializeField]
		private InputField _spAtt_cooldown;
		
		
		
		
		/// <summary>
		/// OnEnable runs before Start on first activation, so the fields are filled and hooked once
		/// at load, and then the panel hides.
		/// </summary>
		void Start()
		{
			CloseMe();
		}

		public void CloseMe()
		{
			gameObject.SetActive(false);
		}


		public void ReloadGame()
		{
			// Loads the scene by the name "Main".
			SceneManager.LoadScene("Main");
			
		}
		
		
		
		
		/// <summary>
		/// OnDisable clears only the button listeners, so each enable adds another end-edit
		/// listener to every input field.
		/// </summary>
		void OnEnable()
		{
			// gravity // down force
			_gravityInp.text = Physics2D.gravity.y.ToString();
			// Text that float.Parse cannot read makes it throw inside the listener, and the
			// setting keeps its old value.
			_gravityInp.onEndEdit.AddListener(delegate(string s)
			                                  {
				                                  // Sets x to 0, replacing any horizontal part of
				                                  // gravity.
				                                  Physics2D.gravity = new Vector2(0, float.Parse(_gravityInp.text) );
			                                  });
			
			
			
			
			// jump // up force
			_jumpInp.text = Settings.PLAYER_ForceJump.ToString();
			_jumpInp.onEndEdit.AddListener(delegate(string s)
			                               {
				                               Settings.PLAYER_ForceJump = float.Parse(_jumpInp.text);
			                               });

			
			
			
			
			
			
			// If reading the run speed throws, the exception is swallowed and the field keeps its
			// current text.
			try
			{
				_speedMoveInp.text = Settings.PLAYER_SpeedRun.Value.ToString();
			}
			catch (Exception e)
			{
			}
			_speedMoveInp.onEndEdit.AddListener(delegate(string s)
			                                    {
				                                    // Writes through Value rather than replacing the
				                                    // PLAYER_SpeedRun object.
				                                    Settings.PLAYER_SpeedRun.Value = float.Parse(_speedMoveInp.text);
			                                    });

			
			
			
			
			
			
			
			_jetPackDirectionInp.text = Settings.PLAYER_JetPack_DirectionForce.ToString();
			_jetPackDirectionInp.onEndEdit.AddListener(delegate(string s)
			                                           {
				                                           Settings.PLAYER_JetPack_DirectionForce = float.Parse(_jetPackDirectionInp.text);
			                                           });

			
			
			
			
			
			
			
			
			
			
			
			_jetPackUpInp.text = Settings.PLAYER_JetPack_UpForce.ToString();
			_jetPackUpInp.onEndEdit.AddListener(delegate(string s)
			                                    {
				                                    Settings.PLAYER_JetPack_UpForce = float.Parse(_jetPackUpInp.text);
			                                    });

			
			
			
			
			
			
			
			_jetPackSleepTillFuel.text = Settings.PLAYER_JetPack_DisableUntilFuelFill.ToString();
			_jetPackSleepTillFuel.onEndEdit.AddListener(delegate(string s)
			                                    {
				                                    Settings.PLAYER_JetPack_DisableUntilFuelFill = float.Parse(_jetPackSleepTillFuel.text);
			                                    });

			
			
			
			
			
			
			
			
			
			
			
			_spAtt_time.text = Settings.PLAYER_SpecialAttack_Time.ToString();
			_spAtt_time.onEndEdit.AddListener(delegate(string s)
			                                  {
				                                  Settings.PLAYER_SpecialAttack_Time = float.Parse(_spAtt_time.text);
			                                  });

			
			
			
			
			
			
			
			
			
			
			_spAtt_cooldown.text = Settings.PLAYER_SpecialAttack_Cooldown.ToString();
			_spAtt_cooldown.onEndEdit.AddListener(delegate(string s)
			                                      {
				                                      Settings.PLAYER_SpecialAttack_Cooldown = float.Parse(_spAtt_cooldown.text);
			                                      });

			
			
			
			
			
			// The four buttons differ only in the WeaponType passed to InstallWeapon.
			_shotGunBtn.onClick.AddListener(() =>
			                                {
				                                InstallWeapon(WeaponType.ShotGun);
			                                });

			
			
			
			
			
			_AwpBtn.onClick.AddListener(() =>
			                                {
				                                InstallWeapon(WeaponType.AWP);
			                                });

			
			
			
			
			_kalashBtn.onClick.AddListener(() =>
			                                {
				                                InstallWeapon(WeaponType.AK47);
			                                });
			
			
			_bazookaBtn.onClick.AddListener(() =>
			                               {
				                               InstallWeapon(WeaponType.Bazooka);
			                               });
			
			
			
			
			
		}
		
		
		
		
		
		/// <summary>
		/// Clearing the button listeners means a reopened panel registers one handler per button
		/// instead of firing InstallWeapon twice.
		/// </summary>
		void OnDisable()
		{
			_shotGunBtn.onClick.RemoveAllListeners();
			_AwpBtn.onClick.RemoveAllListeners();
			_kalashBtn.onClick.RemoveAllListeners();
			_bazookaBtn.onClick.RemoveAllListeners();
		}
		
		
		/// <summary>
		/// Arms the local warrior, if alive, with its chosen skin of that weapon type.
		/// </summary>
		void InstallWeapon(WeaponType type)
		{
			// The warrior comes from the LevelManager singleton's current game.
			var warrior = Utils.Singletons.SingletonPhotonPunBehaviour<Managers.LevelManager>.Instance.Game.MyWarrion;
			if (warrior != null)
			{
				// Picks the skin mapped to this weapon type in the profile's current skins, always
				// with Simply rarity.
				warrior.InstallWeapon(Database.PlayerData.ProfManager.Instance.DataGameProgress.CurrentSettedSkins[type], WeaponRariryType.Simply);
			}
		}
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
	}
}
