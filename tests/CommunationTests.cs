/*
 * Checks parts of Communation that need no bank: the event for an unknown command, GetRegistry's
 * default handling, reading back the user GUID, focus after AlarmIsReaqired, and ClassShowBaloon.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace QualeDex.Tests
{
    public class CommunationTests
    {
        [Fact]
        public void UnknownCommandIsReportedWithRetCode1()
        {
            var Comm = new Communation();
            var Events = new List<PrivoLiaConnectionArgs>();
            Comm.PrivoLiaConnectionEvent += (sender, e) => Events.Add(e);
            var Commands = new DataSet();
            Commands.Tables.Add("Header").Columns.Add("Command");
            Commands.Tables[0].Rows.Add("Foo");

            // No GUID or SMS code is needed. A single event with code 1 is expected, and its text
            // must end with the command, here Foo.
            Comm.SendAndReceave("", "", Commands, DateTime.Today, DateTime.Today, ".", new DataTable(), new DataTable(), new DataTable());

            Assert.Single(Events);
            Assert.Equal(1, Events[0].RetCode);
            Assert.EndsWith("Foo", Events[0].ErrorDesctription);
        }

        [Fact]
        public void GetRegistryWritesTheDefaultOnlyWhenAsked()
        {
            var Comm = new Communation();
            // A new name on each run, so a value left from an earlier run cannot change the first
            // result.
            string Name = "Test" + Guid.NewGuid().ToString("N");

            // Trace: nothing is stored yet, so "first" comes back. With true, "second" is written
            // and returned. After that the stored "second" wins over the default "third".
            Assert.Equal("first", Comm.GetRegistry(Name, "first"));
            Assert.Equal("second", Comm.GetRegistry(Name, "second", true));
            Assert.Equal("second", Comm.GetRegistry(Name, "third"));
        }

        [Fact]
        public void UserGuidIsReadBackWhetherSavedOrNot()
        {
            var Comm = new Communation();
            string Saved = Guid.NewGuid().ToString(), UserGUID = null;
            bool SaveProperties = false;

            Comm.SetUserGUID(Saved, true);
            Assert.True(Comm.GetUserproperties(ref UserGUID, ref SaveProperties));
            Assert.Equal(Saved, UserGUID);
            Assert.True(SaveProperties);

            // With false, reading is still expected to succeed but to give an empty GUID and
            // false; ExceptionMessage is shown if it fails.
            Comm.SetUserGUID(Saved, false);
            Assert.True(Comm.GetUserproperties(ref UserGUID, ref SaveProperties), Comm.ExceptionMessage);
            Assert.Equal("", UserGUID);
            Assert.False(SaveProperties);
        }

        [Fact]
        public void AlarmIsReaqiredLeavesTheFocusOnTheControl()
        {
            // A shown form is needed for focus to move. DoEvents lets pending messages run before
            // and after the call.
            using (var Form = new Form())
            {
                var First = new TextBox();
                var Alarmed = new TextBox { Top = 40 };
                Form.Controls.AddRange(new Control[] { First, Alarmed });
                Form.Show();
                First.Focus();
                Application.DoEvents();

                new Communation().AlarmIsReaqired(Alarmed);
                Application.DoEvents();

                Assert.True(Alarmed.Focused);
            }
        }

        [Fact]
        public void ClassShowBaloonFindsItsIcon()
        {
            // Passes if neither call throws; there is no assertion.
            new ClassShowBaloon().Show(0);
            new ClassShowBaloon().Show(1);
        }
    }
}
