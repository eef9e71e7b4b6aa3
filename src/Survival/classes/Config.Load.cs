using System.IO;
using System.IO.IsolatedStorage;
using System.Text;

namespace Survival.classes
{
    partial class Config
    {
        /// <summary>
        /// Reads the records in the format Save writes: per record a 4-byte big-endian score, the
        /// name's bytes and a 0 byte. With no saved file, the records are reset.
        /// </summary>
        public void Load()
        {
            IsolatedStorageFile storageFile = IsolatedStorageFile.GetUserStoreForApplication();
            if (!storageFile.FileExists("GameConfig.bin"))
            {
                reset();
                return;
            }

            IsolatedStorageFileStream loadFile = storageFile.OpenFile("GameConfig.bin", FileMode.Open);
            for (int i = 0; i < nRecord; i++)
            {
                records[i] = 0;
                for (int j = 0; j < 4; j++)
                {
                    records[i] = records[i] * 256 + loadFile.ReadByte();
                }

                StringBuilder name = new StringBuilder();
                for (int b = loadFile.ReadByte(); b > 0; b = loadFile.ReadByte())
                {
                    name.Append((char)b);
                }
                recordNames[i] = name.ToString();
            }
            loadFile.Close();
        }
    }
}
