using System.Collections.Generic;
using Ixlelin.Framework;
using Xunit;

namespace UID02174A.Tests
{
	public class DispatchTests
	{
		private class Recorder : BaseAction
		{
			public readonly List<string> Calls = new List<string>();
			public override void OnRetrieve(string code) { Calls.Add("Retrieve " + code); }
			public override void OnDefault() { Calls.Add("Default"); }
			public override void OnAddNew() { Calls.Add("AddNew"); }
			public override void OnUpdate() { Calls.Add("Update"); }
			public override void OnDelete() { Calls.Add("Delete"); }
			public override void OnUserDef(string action, string code) { Calls.Add("UserDef " + action + " " + code); }
		}

		[Fact]
		public void EventArgsReachTheirHandler()
		{
			Recorder action = new Recorder();
			foreach (string args in new[] { "", "RETRIEVE", "RETRIEVE,NEXT", "DEFAULT", "ADDNEW", "UPDATE", "DELETE", "CHECK,X" })
			{
				action.ZZEventArgs = args;
				action.Process();
			}
			Assert.Equal(new[] { "Retrieve ", "Retrieve ", "Retrieve NEXT", "Default", "AddNew", "Update", "Delete", "UserDef CHECK X" }, action.Calls);
		}
	}
}
