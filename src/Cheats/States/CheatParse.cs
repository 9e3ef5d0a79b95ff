/*
 * Turns a typed cheat code into an action. The text is split at spaces, the first word picks a
 * handler from _cheatDic, and the second word, parsed as an int, becomes that handler's quantity.
 * Every handler has the shape (showInfo, quantity) → string. The same delegate applies the cheat,
 * or returns a one-line help text with no side effects when showInfo is true. The words debug,
 * photon, fps and info are handled inline by enabling components on the state owner. After any
 * code, known or not, the machine returns to the idle state for the current platform.
 */
using eSavca.EventSystem.Streams;
using eSavca.Utils;
using eSavca.Utils.Extensions;
using eSavca.Utils.Singletons;
using Mobile.Utils.Mono;
using Utils;

namespace Cheats.States
{
    class CheatParse : ABase_CheatManager
    {
        #region Actions
        /// <summary>
        /// Credits quantity gold only when showInfo is false. With showInfo true it only returns
        /// the help line, which is how the info listing reads descriptions without granting
        /// anything. The crystals handler below follows the same pattern.
        /// </summary>
        private static System.Func<bool, int, string> _addGold = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress.AddCurrency(CurrencyType.Gold, quantity, null);
            }
            return showInfo ? "Add GOLD currency" : string.Empty;
        };

        private static System.Func<bool, int, string> _addCrystals = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress.AddCurrency(CurrencyType.Crystals, quantity, null);
            }
            return showInfo ? "Add CRYSTALS currency" : string.Empty;
        };

        /// <summary>
        /// Adds one chest per unit of quantity, so 'addbox1 3' adds three. A zero or negative
        /// quantity adds none, but the timing refresh event is still dispatched. The next two
        /// handlers differ only in chest type.
        /// </summary>
        private static System.Func<bool, int, string> _addBox1 = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                for (int i = 0; i < quantity; i++)
                {
                    SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress.AddChest(ChestBoxesType.TYPE1, true);
                }

                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_TimingRefresh);
            }
            return showInfo ? "Add Chest (chest type1)" : string.Empty;
        };

        private static System.Func<bool, int, string> _addBox2 = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                for (int i = 0; i < quantity; i++)
                {
                    SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress.AddChest(ChestBoxesType.TYPE2, true);
                }

                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_TimingRefresh);
            }
            return showInfo ? "Add Chest (chest type2)" : string.Empty;
        };

        private static System.Func<bool, int, string> _addBox3 = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                for (int i = 0; i < quantity; i++)
                {
                    SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress.AddChest(ChestBoxesType.TYPE3, true);
                }

                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_TimingRefresh);
            }
            return showInfo ? "Add Chest (chest type3)" : string.Empty;
        };

        /// <summary>
        /// Only logs the Buyer value with a dollar sign; quantity is ignored.
        /// </summary>
        private static System.Func<bool, int, string> _showBuyer = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                UnityEngine.Debug.Log("spent: " + SingletonEMonoBehaviour<FirebaseRDB>.Instance.Buyer + "$");
            }
            return showInfo ? "Show the money spent" : string.Empty;
        };

        /// <summary>
        /// Any non-zero quantity, negatives included, turns the setting on. Only 0 turns it off,
        /// and a code without a number parses to 0.
        /// </summary>
        private static System.Func<bool, int, string> _sound3D = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                Settings.Sound3D = quantity != 0;
            }
            return showInfo ? "Set 0 to disable sound3d mode. By default is 1" : string.Empty;
        };

        private static System.Func<bool, int, string> _screenAiming = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                Settings.UseScreenAiming = quantity != 0;
            }
            return showInfo ? "Set 0 to disable screen aiming. 1 - to enable" : string.Empty;
        };

        /// <summary>
        /// Assigns quantity instead of adding to the stored value, so entering 'kc 5' twice leaves
        /// 5. The help text reads the current UserAttr entry, so even the info listing queries
        /// FirebaseRDB.
        /// </summary>
        private static System.Func<bool, int, string> _criticalChance = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                Settings.Additional_CriticalChance = quantity;
            }
            return showInfo ? "Add critical chance to existent " + SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserAttr[PlayerAdditionalAttr.CriticalChance] 
                + "%" : string.Empty;
        };

        private static System.Func<bool, int, string> _criticalDamage = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                Settings.Additional_CriticalDamage = quantity;
            }
            return showInfo ? "Add critical damage to existent " + SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserAttr[PlayerAdditionalAttr.CriticalDamage]
                + "%" : string.Empty;
        };

        private static System.Func<bool, int, string> _appodealTest = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                SingletonEMonoBehaviour<AppodealCtrl>.Instance.ShowRewardResult();
            }
            return showInfo ? "APPODEAL TESTS" : string.Empty;
        };

        /// <summary>
        /// Maps 0 to 4 onto the five difficulties in ascending order, so 'hard 3' selects Hard. Any
        /// other value, including a negative or missing number, falls back to VeryEasy.
        /// </summary>
        private static System.Func<bool, int, string> _levelHardness = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                switch (quantity)
                {
                    case 0:
                        Settings.CurrentLevelDiff = LevelDifficulty.VeryEasy;
                        break;
                    case 1:
                        Settings.CurrentLevelDiff = LevelDifficulty.Easy;
                        break;
                    case 2:
                        Settings.CurrentLevelDiff = LevelDifficulty.Normal;
                        break;
                    case 3:
                        Settings.CurrentLevelDiff = LevelDifficulty.Hard;
                        break;
                    case 4:
                        Settings.CurrentLevelDiff = LevelDifficulty.VeryHard;
                        break;
                    default:
                        Settings.CurrentLevelDiff = LevelDifficulty.VeryEasy;
                        break;
                }

                UnityEngine.Debug.Log("SET DIFF: " + Settings.CurrentLevelDiff);
            }
            return showInfo ? "LEVEL HARDNESS" : string.Empty;
        };

        /// <summary>
        /// Leaves UserXP unchanged. It appends StepRewardData entries to StepRewards, one for each
        /// XP level that the span from current XP to current XP plus quantity reaches, and it reads
        /// XPLimit values in array order as cumulative thresholds.
        /// </summary>
        private static System.Func<bool, int, string> _addXp = (showInfo, quantity) =>
        {
            if (!showInfo)
            {
                int targetXP = quantity;

                int currXP = SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserXP;
                int nextXP = 0;

                int endXP = currXP + targetXP;

                Database.XpProgressDatabase dataBase = Factory.ObjectsFactory.Instance.GetDatabase(DatabaseType.XpProgress) as
                    Database.XpProgressDatabase;

                var stepReward = Database.PlayerData.ProfManager.Instance.DataGameProgress.StepRewards;

                // Example with limits 100, 250 and 450, current XP 80 and quantity 200, so the end
                // is 280. Entry 0 gives 80→100 on a bar of 100 with its rewards. Entry 1 gives
                // 0→150 on a bar of 150 with its rewards. Entry 2 gives 0→30 on a bar of 200 with
                // no rewards. Later entries add nothing.
                dataBase.Data.Each((e, count) =>
                {
                    if (endXP >= e.XPLimit)
                    {
                        //first
                        //check two cases when next start with 0
                        if (currXP < e.XPLimit)
                        {
                            // Levels whose limit currXP has already reached are skipped by the
                            // check above. Here the bar starts at the XP already earned inside
                            // this level, or at 0 when currXP sits exactly on the previous limit.
                            if (currXP > (count > 0 ? dataBase.Data[count - 1].XPLimit : 0))
                            {
                                nextXP = currXP - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0);
                            }
                            else
                            {
                                nextXP = 0;
                            }

                            // Moving currXP up to this limit makes each later completed level
                            // start its bar at 0. It also gives the partial branch its starting
                            // point.
                            currXP = e.XPLimit;

                            Database.PlayerData.StepRewardData rewData = new Database.PlayerData.StepRewardData();
                            rewData.XP_from = nextXP;
                            rewData.XP_to = e.XPLimit - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0);
                            rewData.CurrBarLength = e.XPLimit - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0);

                            rewData.Reward_Gold = e.Reward_Gold;
                            rewData.Reward_Crystels = e.Reward_Crystal;
                            rewData.Reward_Life = e.Supl_Health;

                            stepReward.Add(rewData);
                        }
                    }
                    else if (endXP >= (count > 0 ? dataBase.Data[count - 1].XPLimit : 0))
                    {
                        // The end XP falls inside this level, so the bar runs from the
                        // carried-over XP up to the end. Rewards stay 0 because the level is not
                        // completed.
                        nextXP = (count > 0 ? endXP - dataBase.Data[count - 1].XPLimit : endXP);

                        Database.PlayerData.StepRewardData rewData = new Database.PlayerData.StepRewardData();
                        rewData.XP_from = (count > 0 ? currXP - dataBase.Data[count - 1].XPLimit : currXP);
                        rewData.XP_to = nextXP;
                        rewData.CurrBarLength = e.XPLimit - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0);

                        rewData.Reward_Gold = 0;
                        rewData.Reward_Crystels = 0;
                        rewData.Reward_Life = 0;

                        stepReward.Add(rewData);
                    }
                });
            }
            return showInfo ? "Add xp" : string.Empty;
        };
        #endregion

        /// <summary>
        /// Keys are matched exactly and case-sensitively against the first word of the code. A new
        /// cheat needs a handler that keeps the showInfo contract plus an entry here.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Func<bool, int, string>> _cheatDic =
            new System.Collections.Generic.Dictionary<string, System.Func<bool, int, string>>()
            {
                { "gold",  _addGold },
                { "crystals",  _addCrystals },
                { "addbox1",  _addBox1 },
                { "addbox2",  _addBox2 },
                { "addbox3",  _addBox3 },
                { "buyer", _showBuyer },
                { "3dsound", _sound3D },
                { "scraim", _screenAiming },
                { "kc", _criticalChance },
                { "kd", _criticalDamage },
                { "appodeal", _appodealTest },
                { "hard", _levelHardness },
                { "xp", _addXp },
            };

        public CheatParse(CheatManager item) : base(item)
        {

        }

        public override void Disabled()
        {
            
        }

        public override void Enabled()
        {

        }

        /// <summary>
        /// The code arrives as the first element of an object array in Parameters, which is how
        /// both input states hand it over. RegCheater runs before parsing, so even an empty or
        /// unknown code is registered.
        /// </summary>
        public override void Enabled(eSavca.Observer.Pack data)
        {
            SingletonEMonoBehaviour<FirebaseRDB>.Instance.RegCheater();

            // An empty code is replaced by '!', which matches no key, so the lookup still gets a
            // word. For 'gold 500', id is 'gold' and value is 500.
            string[] recognizePack = Utils.Utils.SplitString((string)((object[])data.Parameters)[0] == string.Empty ? "!" : (string)((object[])data.Parameters)[0], " ");

            string id = recognizePack[0];
            int value = 0;

            if (recognizePack.Length > 1)
            {
                // Any parse failure, such as 'gold abc' or a number outside int range, is
                // swallowed and value stays 0, so the cheat still runs with quantity 0. Words
                // after the second are ignored.
                try
                {
                    value = int.Parse(recognizePack[1]);
                }
                catch (System.Exception) { }
            }

            if (_cheatDic.ContainsKey(id))
            {
                _cheatDic[id].Invoke(false, value);
            }

            //debug
            if (id == "debug")
            {
                // When the owner lacks the component, GetComponent gives null and the command does
                // nothing. These inline commands only enable components and never disable them.
                ErrorLog errLog = StateOwner.GetComponent<ErrorLog>();
                if (errLog != null)
                {
                    errLog.enabled = true;
                }
            }

            if (id == "photon")
            {
                PhotonStatsGui psGui = StateOwner.GetComponent<PhotonStatsGui>();
                if (psGui != null)
                {
                    psGui.enabled = true;
                }
            }

            if (id == "fps")
            {
                FPS fpsGui = StateOwner.GetComponent<FPS>();
                if (fpsGui != null)
                {
                    fpsGui.enabled = true;
                }
            }

            if (id == "info")
            {
                ErrorLog errLog = StateOwner.GetComponent<ErrorLog>();
                if (errLog != null)
                {
                    errLog.enabled = true;
                }

                // Besides enabling the error log, info asks each handler for its help text by
                // calling it with showInfo true and quantity 0, so nothing is applied. It then
                // writes the list to the Unity log.
                System.Text.StringBuilder info = new System.Text.StringBuilder("CHEATS INFO:\n");

                _cheatDic.Each((item, count) =>
                {
                    info.AppendLine(item.Key + " : " + item.Value(true, 0));
                });

                UnityEngine.Debug.Log(info);
            }

            // Returns to the idle state that fits the input method: the four-finger touch gesture
            // on Android, typed keys plus Return elsewhere.
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                GotoState<Idle>();
            }
            else
            {
                GotoState<IdlePC>();
            }
        }
    }
}
