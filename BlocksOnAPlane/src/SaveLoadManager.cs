using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Blocks_On_A_Plane
{
    /// <summary>
    /// Holds the game data and saves it for the signed-in profile: one file for each profile,
    /// under the user's local application data folder.
    /// </summary>
    public class SaveLoadManager
    {
        #region Fields
        private ScreenManager screenManager;

        /// <summary>
        /// The data the screens read and write. It holds the defaults until a profile's data is
        /// loaded, so the game can read it from the start.
        /// </summary>
        public SaveGameData SaveGameData;

        private string saveFileName;
        private bool isInitialized;

        /// <summary>
        /// Saves are written from worker threads, one at a time.
        /// </summary>
        private readonly object saveLock = new object();

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
        #endregion

        #region Properties
        /// <summary>
        /// True once the game data has been set up, with or without a profile to save it for.
        /// </summary>
        public bool IsInitialized
        {
            get { return isInitialized; }
        }
        #endregion

        public SaveLoadManager(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            SaveGameData = DefaultGameData();
        }

        #region Public Methods
        /// <summary>
        /// Loads the save data of the profile signed in on the given player's controller, or the
        /// defaults when it has none yet.
        /// </summary>
        public void InitializeDataDevice(PlayerIndex playerIndex)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "BlocksOnAPlane");
            saveFileName = Path.Combine(folder, "SaveGame" + playerIndex + ".xml");

            SaveGameData = DefaultGameData();

            lock (saveLock)
            {
                if (File.Exists(saveFileName))
                {
                    using (FileStream stream = File.OpenRead(saveFileName))
                    {
                        SaveGameData = (SaveGameData)serializer.Deserialize(stream);
                    }
                }
            }

            ApplyGameData();
        }

        /// <summary>
        /// Sets the default game data, for playing without saving.
        /// </summary>
        public void InitializeGameData()
        {
            saveFileName = null;
            SaveGameData = DefaultGameData();
            ApplyGameData();
        }

        /// <summary>
        /// Writes the game data to the profile's file.
        /// </summary>
        public void DoSaveGame()
        {
            lock (saveLock)
            {
                if (saveFileName == null)
                    return;

                Directory.CreateDirectory(Path.GetDirectoryName(saveFileName));

                using (FileStream stream = File.Create(saveFileName))
                {
                    serializer.Serialize(stream, SaveGameData);
                }
            }
        }

        public LevelData GetLevelData(int level, char subLevel)
        {
            return SaveGameData.LevelData[level * 6 + (subLevel - 'A')];
        }
        #endregion

        #region Private Methods
        private static SaveGameData DefaultGameData()
        {
            SaveGameData data = new SaveGameData();

            data.SFXVolume = 1.0f;
            data.MusicVolume = 1.0f;
            data.ControllerType = ControllerType.TypeA;

            data.LevelData = new LevelData[186];
            for (int i = 0; i < data.LevelData.Length; i++)
            {
                // Medal.Gold is 0, so each record is set to no medal and no moves explicitly.
                data.LevelData[i].Moves = -1;
                data.LevelData[i].MoveMedal = Medal.None;
                data.LevelData[i].TimeMedal = Medal.None;
            }

            data.Awardments = new bool[(int)Awardment.Length];
            data.Unlockables = new CheckBox[(int)Unblockable.Length];

            return data;
        }

        /// <summary>
        /// Puts the volumes and the unlockable skins and sky of the game data into effect.
        /// </summary>
        private void ApplyGameData()
        {
            SoundEffect.MasterVolume = SaveGameData.SFXVolume;
            MediaPlayer.Volume = SaveGameData.MusicVolume;
            screenManager.TextureManager.RefreshTextures();

            isInitialized = true;
        }
        #endregion
    }
}
