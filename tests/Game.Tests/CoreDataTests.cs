using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace Game.Tests
{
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
            bytes.AddRange(BitConverter.GetBytes(rows.Length));
            bytes.AddRange(BitConverter.GetBytes(columns.Length));
            bytes.AddRange(columns);
            foreach (object[] row in rows)
            {
                foreach (object value in row)
                {
                    if (value is string)
                    {
                        byte[] text = Encoding.UTF8.GetBytes((string)value);
                        bytes.AddRange(BitConverter.GetBytes(text.Length));
                        bytes.AddRange(text);
                    }
                    else
                    {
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
            Assert.Null(ItemInformationManager.instance[5]);
        }

        [Fact]
        public void LanguageStreamGivesTheTextOfALanguageKey()
        {
            LanguageReader.instance.Clear();
            UserMgr.getInstance.DSLanguageStream = Table(new[] { TString, TString },
                new object[] { "NEWMAIL_DLG_ML_MAILREAD_ACK_TIP1", " days" }, new object[] { "NEWMAIL_DLG_ML_MAILREAD_ACK_TIP2", "locked" });

            MailAttachment timed = new MailAttachment();
            timed.SetMailAttachmentInfo(1, -1, 7);
            MailAttachment other = new MailAttachment();
            other.SetMailAttachmentInfo(1, -1, -1);

            Assert.Equal("×7 days", timed.M_Cpunt);
            Assert.Equal("locked", other.M_Cpunt);
        }
    }
}
