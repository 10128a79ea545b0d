using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SolroNor.Config;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Reference data (issue 9): the RFID card number typed by hand where no USB reader is found.
    /// </summary>
    public class RefDataTests
    {
        [Fact]
        public void RfidTag_TypedByHand_GivesTheTagBytes()
        {
            using (var form = new FormRfid())
            {
                Field<TextBox>(form, "textBoxUid").Text = "04a1B2c3";
                Click(form, "buttonOk_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(4, form.Rfid_UID.Bsize);
                Assert.Equal(new byte[] { 0x04, 0xA1, 0xB2, 0xC3 }, form.Rfid_UID.UidByte.Take(4));
            }
        }

        [Fact]
        public void RfidTag_OddLengthOrNotHex_IsRefused()
        {
            foreach (var typed in new[] { "04A1B", "04A1G2" })
                using (var form = new FormRfid())
                {
                    Field<TextBox>(form, "textBoxUid").Text = typed;
                    CloseMessageBoxes(() => Click(form, "buttonOk_Click"));
                    Assert.NotEqual(DialogResult.OK, form.DialogResult);
                    Assert.Equal(0, form.Rfid_UID.Bsize);
                }
        }

        [Fact]
        public void CardSearch_TypedCard_IsTheStoredUpperCaseHex()
        {
            using (var form = new FormInpRfid())
            {
                Field<TextBox>(form, "textBoxRfid").Text = " 04a1b2c3 ";
                Click(form, "buttonOk_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("04A1B2C3", form.CardUid);
            }
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private static void Click(Form form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        /// <summary>Runs an action that shows a MessageBox on refusal, closing the box as soon as it opens.</summary>
        private static void CloseMessageBoxes(Action action)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
                    f.Close();
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
        }
    }
}
