/*
 * Checks that an NguiDataContext holding a CDEnumCharAccList passes model changes on to what is
 * bound below it. In the first test, a visibility binding follows a dotted path through whichever
 * item is currently selected. In the second, collection events reach a collection looked up
 * through the context. Each test resets the shared EngineLoop before it starts and again in
 * finally, so objects from one test never reach the next in the "Engine" collection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.GameData;

namespace Game.Tests
{
	[Collection("Engine")]
	public class EZDataTests
	{
		/// <summary>
		/// All three language names get the same text, so a name read back is the given string
		/// whatever language is active.
		/// </summary>
		static List<DBC_AccPartType> Parts(params string[] names)
		{
			List<DBC_AccPartType> parts = new List<DBC_AccPartType>();
			for (int i = 0; i < names.Length; i++)
			{
				DBC_AccPartType part = new DBC_AccPartType();
				part.Name_Kor = part.Name_Eng = part.Name_Jpn = names[i];
				parts.Add(part);
			}
			return parts;
		}

		[Fact]
		public void PropertyOfTheSelectedItemDrivesABindingBelowTheDataContext()
		{
			EngineLoop.Reset();
			try
			{
				// A popup whose progress bar foreground shows while the selected entry is selected.
				GameObject popup = new GameObject("Popup");
				NguiDataContext dataContext = popup.AddComponent<NguiDataContext>();
				UIProgressBar bar = popup.AddComponent<UIProgressBar>();
				GameObject fg = new GameObject("FG");
				fg.transform.parent = popup.transform;
				UIWidget widget = fg.AddComponent<UIWidget>();
				RsNguiVisibilityProgressFGBinding binding = fg.AddComponent<RsNguiVisibilityProgressFGBinding>();
				binding.Path = "ItemCollection.SelectedItem.IsSelected";
				binding.ProgressBar = bar;

				CDEnumCharAccList accList = new CDEnumCharAccList();
				dataContext.SetContext(accList);
				accList.SetAccPartTypes(Parts("Hat", "Glasses"));   // the first entry gets selected
				Assert.False(fg.activeSelf);

				accList.ItemCollection.SelectedItem.IsSelected = true;
				Assert.True(fg.activeSelf);
				Assert.Same(widget, bar.foregroundWidget);

				// The path is resolved again when the selection moves. The binding now watches
				// "Glasses", which is not selected, so the foreground hides even though "Hat" is
				// still marked selected.
				accList.ItemCollection.SelectItem(1);                  // the path now leads to "Glasses"
				Assert.False(fg.activeSelf);
				accList.ItemCollection.GetItem(0).IsSelected = false;  // no longer followed
				accList.ItemCollection.GetItem(1).IsSelected = true;
				Assert.True(fg.activeSelf);
			}
			finally
			{
				EngineLoop.Reset();
			}
		}

		[Fact]
		public void CollectionChangesReachWhatIsBoundToIt()
		{
			EngineLoop.Reset();
			try
			{
				CDEnumCharAccList accList = new CDEnumCharAccList();
				NguiDataContext dataContext = new GameObject("List").AddComponent<NguiDataContext>();
				dataContext.SetContext(accList);
				EZData.Collection bound = dataContext.FindCollection("ItemCollection", null);

				List<string> seen = new List<string>();
				bound.OnItemInsert += (position, item) => seen.Add("insert " + position + " " + ((CDEnumCharAccData)item).Name);
				bound.OnItemRemove += position => seen.Add("remove " + position);
				bound.OnItemsClear += () => seen.Add("clear");

				// Setting the part types clears the collection and then inserts one item per name.
				// The handlers therefore record "clear" before the two inserts.
				accList.SetAccPartTypes(Parts("Hat", "Glasses"));
				accList.ItemCollection.Remove(accList.ItemCollection.GetItem(0));

				Assert.Equal(new[] { "clear", "insert 0 Hat", "insert 1 Glasses", "remove 0" }, seen);
				Assert.Equal(1, bound.ItemsCount);
				// After item 0 is removed, the remaining item, "Glasses", becomes the selected
				// one.
				Assert.Equal("Glasses", ((CDEnumCharAccData)bound.SelectedBaseItem).Name);
			}
			finally
			{
				EngineLoop.Reset();
			}
		}
	}
}
