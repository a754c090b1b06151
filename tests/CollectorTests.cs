/*
 * Checks that collection finds battle result files under the config home and stores each file
 * once. It also checks that a single pass stores at most 100 files and that each stored row
 * carries the file's encoded contents with the user id and server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Wotsupdc.Code;
using Xunit;

namespace Wotsupdc.Tests {
    public class CollectorTests : InTempFolder {
        [Fact]
        public void StoresEachNewFileOnceAsFormAtMostHundredARun() {
            // The folder name is Base32 of "12345;EU".
            var playerDir = Path.Combine(folder, "Wargaming.net", "WorldOfTanks", "battle_results", "GEZDGNBVHNCVK===");
            Directory.CreateDirectory(playerDir);
            // Writing 101 files, one more than the cap, leaves exactly one file for a later pass.
            for (int i = 0; i < 101; i++) {
                File.WriteAllBytes(Path.Combine(playerDir, i + ".dat"), new byte[] { 0xfb, (byte)i });
            }
            // The collector looks for the Wargaming.net folder under this variable, so it finds
            // the temporary files.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            var counts = new List<int>();
            var collector = new Collector();
            collector.RegisterListener((count, status) => counts.Add(count));

            collector.CollectData();
            Assert.Equal(100, Count("1"));
            Assert.Contains(100, counts);
            // The second pass stores the one remaining file and the third finds nothing new, so
            // the total is 101 rather than 102.
            new Collector().CollectData();
            new Collector().CollectData();

            Assert.Equal(101, Count("1"));
            // The form value is built from the bytes and the folder name, so exactly one pending
            // row matches it.
            Assert.Equal(1, Count("data = @value and submittedAt isnull", "file_contents=%2bwU%3d&user_id=12345&server=EU"));
        }
    }
}
