/*
 * Keeps a high-score table of scores and player names, sorted highest first and shared through one
 * static instance. The constructor sizes both parallel arrays from nRecord and then calls Load.
 * AddRecord inserts a score, shifts lower entries down and rewrites the whole table through Save
 * into the application's isolated storage.
 */
using System.Linq;
using System.IO.IsolatedStorage;
using System.IO;

namespace Survival.classes
{
    partial class Config
    {
        /// <summary>
        /// Both arrays are sized from this value in the constructor, and every loop runs up to it.
        /// </summary>
        public int nRecord = 20;
        public int[] records;
        public string[] recordNames;
        public string defaultPlayer = "Player";

        public static Config sharedConfig = new Config();

        public Config()
        {
            recordNames = new string[nRecord];
            records = new int[nRecord];

            Load();
        }

        public int GetLastRecord()
        {
            return records[nRecord - 1];
        }

        public bool AddRecord(int recordIn, string name)
        {
            // The last slot holds the lowest score, so a score not above it cannot enter; this
            // also guarantees that the search below finds an index.
            if (recordIn <= records[nRecord - 1])
            {
                return false;
            }

            int index = -1;
            for (int i = 0; i < nRecord; i++)
            {
                // The strict comparison places a new score after equal ones. With 500, 300, 100
                // and nRecord 3, adding 400 gives index 1 and the table becomes 500, 400, 300.
                if (recordIn > records[i])
                {
                    index = i;
                    break;
                }
            }

            for (int i = nRecord - 1; i > index; i--)
            {
                records[i] = records[i - 1];
                recordNames[i] = recordNames[i - 1];
            }

            records[index] = recordIn;
            recordNames[index] = name;

            defaultPlayer = name;
            Save();

            return true;
        }

        public void Save()
        {
            using IsolatedStorageFile storageFile = IsolatedStorageFile.GetUserStoreForApplication();
            using IsolatedStorageFileStream saveFile =
                storageFile.OpenFile("GameConfig.bin", FileMode.Create);

            for (int i = 0; i < nRecord; i++)
            {
                // For a non-negative score these are its four bytes, most significant first.
                int intB1 = records[i] / (1 << 24);
                int intB2 = records[i] / (1 << 16) % 256;
                int intB3 = records[i] / (1 << 8) % 256;
                int intB4 = records[i] % 256;

                saveFile.WriteByte((byte)intB1);
                saveFile.WriteByte((byte)intB2);
                saveFile.WriteByte((byte)intB3);
                saveFile.WriteByte((byte)intB4);

                // Each name is written as one byte per character and ends with a zero byte.
                for (int j = 0; j < recordNames[i].Length; j++)
                {
                    saveFile.WriteByte((byte)recordNames[i].ElementAt(j));
                }
                saveFile.WriteByte(0);
            }

            saveFile.Close();
        }

        private void reset()
        {
            for (int i = 0; i < nRecord; i++)
            {
                recordNames[i] = "None";
                records[i] = 0;
            }

            Save();
        }
    }
}
