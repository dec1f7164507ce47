using System;
using System.IO;
using System.Xml.Serialization;

namespace BovadaHandConverter
{
    /// <summary>
    /// The user's settings, kept in one XML file in the user's application-data folder.
    /// </summary>
    public class Settings
    {
        public string OutputDirectory;
        public string ProcessedDirectory;
        public string HistoryDirectory;
        public string heroName;
        public bool tutorialPrompt = true;
        public PokerSystemType pst;
        public bool loadZoneAsZoom;
        public int timeOffset;
        public bool randomizePlayerID;
        public bool enableHoleCards;

        internal static string Folder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HandConverter"); }
        }

        private static string FileName
        {
            get { return Path.Combine(Folder, "settings.xml"); }
        }

        /// <summary>
        /// The saved settings, or the defaults (tutorial prompt on, nothing else set) before the
        /// first save.
        /// </summary>
        public static Settings Load()
        {
            if (!File.Exists(FileName))
            {
                return new Settings();
            }
            using (FileStream stream = File.OpenRead(FileName))
            {
                return (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Folder);
            using (FileStream stream = File.Create(FileName))
            {
                new XmlSerializer(typeof(Settings)).Serialize(stream, this);
            }
        }
    }
}
