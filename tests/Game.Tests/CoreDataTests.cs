/*
 * Tests for config data: an item table names a mail attachment, a CollectionSingletonData bound to
 * a collection's indexer replaces the stored entry when its dataValue is set, and a global value
 * parses the same under a comma-decimal culture.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit runs tests in one collection one at a time, which these need because they share the
    /// engine's singletons.
    /// </summary>
    [Collection("Engine")]
    public class CoreDataTests
    {
        const byte TString = 0;

        /// <summary>
        /// A config table as CollectionSingleton reads it: record count, column count, one type
        /// byte per column, then the rows.
        /// </summary>
        static byte[] Table(byte[] columns, params object[][] rows)
        {
            List<byte> bytes = new List<byte>();
            // Counts go through BitConverter, so they are in the machine's byte order.
            bytes.AddRange(BitConverter.GetBytes(rows.Length));
            bytes.AddRange(BitConverter.GetBytes(columns.Length));
            bytes.AddRange(columns);
            foreach (object[] row in rows)
            {
                foreach (object value in row)
                {
                    // Values are written in row order and are never checked against the column
                    // type bytes.
                    if (value is string)
                    {
                        byte[] text = Encoding.UTF8.GetBytes((string)value);
                        // The length prefix counts UTF-8 bytes, not characters: "é" gives 2.
                        bytes.AddRange(BitConverter.GetBytes(text.Length));
                        bytes.AddRange(text);
                    }
                    else
                    {
                        // Any non-string value must be a boxed int, or the unboxing cast throws.
                        bytes.AddRange(BitConverter.GetBytes((int)value));
                    }
                }
            }
            return bytes.ToArray();
        }

        [Fact]
        public void ItemTableNamesAMailAttachment()
        {
            JobHelpers.StartSession();

            MailAttachment attachment = new MailAttachment();
            attachment.SetMailAttachmentInfo(201001, 3, -1);

            Assert.Equal("Red Coat", attachment.M_ItemName);
            // An id the table lacks gives null rather than throwing.
            Assert.Null(ItemInformationManager.instance[5]);
        }

        [Fact]
        public void CollectionSingletonDataReplacesABoundEntry()
        {
            MarryCommemorateInfoCollection.instance.AddInformation(7, new MarryCommemorateInfo { index = 7, playerName = "Ann" });
            CollectionSingletonData data = new UnityEngine.GameObject("Data").AddComponent<CollectionSingletonData>();
            data.collectionSingletonName = "MarryCommemorateInfoCollection";
            data.dataField = "Indexer";
            data.index = 7;

            data.dataValue = new MarryCommemorateInfo { index = 7, playerName = "Bea" };

            Assert.Equal("Bea", MarryCommemorateInfoCollection.instance[7].playerName);
            // Removes the entry so later tests start without it.
            MarryCommemorateInfoCollection.instance.Remove(7);
        }

        [Fact]
        public void GlobalFloatIsReadAlikeUnderACommaCulture()
        {
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            GlobalManager.instance.AddInformation("antibond_9", new GlobalManager.GlobalData { key = "antibond_9", value = "0.5" });
            // de-DE writes 0.5 as "0,5", so a culture-dependent parse of "0.5" would not give 0.5.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal(0.5f, GlobalManager.instance.getAntibond(9));
            }
            finally
            {
                // Restores the culture and removes the key even when the assertion fails.
                System.Globalization.CultureInfo.CurrentCulture = culture;
                GlobalManager.instance.Remove("antibond_9");
            }
        }
    }
}
