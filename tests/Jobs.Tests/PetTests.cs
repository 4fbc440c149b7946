/*
 * Plays a pet's life through UI commands and checks the log and the server's record of the player
 * nicknamed Hana. The first test tames a pet at the nest: one miss with a plain touch, then a
 * catch. It takes the pet along, feeds it to its top level from the bag, evolves it, sends it away
 * and finds the gift in the post box. The second test expects evolving to be refused. Both use the
 * same fixture, so the first test's sent pet leaves the record's Pets empty.
 */
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class PetTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string House = Hud + "Window_PetHouse(Clone)/";
		const string MsgBox = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		/// <summary>
		/// The drag that lays a treat from the ready window's first food slot; it is run before
		/// both catch attempts.
		/// </summary>
		const string PutTreat = "drag " + Hud + "Window_PetReady(Clone)/Scroll/UseNode/PetFoodSlot(Clone) 250 375 0.5";

		readonly GameFixture m_Game;

		public PetTests(GameFixture game) { m_Game = game; }

		// a treat dragged from the nest's list onto the taming target draws the puppy; a plain touch lets it run away, a second treat and a hit catch it
		// (the treat slot where it was); its info, Take along: the pet house shows it; cared for to its top level, evolved, sent away: its gift comes as a mail
		[Fact]
		public void ACaughtPetIsCaredForEvolvedAndSent()
		{
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			// The first attempt ends with Button_Normal and must show the fail window; the nest is
			// touched again, and Button_Hit then shows the success window.
			string text = m_Game.Run("touch MainRoom/ObjectManager/obj_petnest", "wait 1", PutTreat, "wait 1", "click " + Hud + "Window_PetAction(Clone)/Button_Normal", "wait 1",
				"show " + Hud + "Window_PetCatchFail(Clone)/Title", "click " + Hud + "Window_PetCatchFail(Clone)/Button_Close", "wait 1",
				"touch MainRoom/ObjectManager/obj_petnest", "wait 1", PutTreat, "wait 1", "click " + Hud + "Window_PetAction(Clone)/Button_Hit", "wait 1",
				"show " + Hud + "Window_PetCatchSuccess(Clone)/Name", "click " + Hud + "Window_PetCatchSuccess(Clone)/Button_Info", "wait 1", "show " + Hud + "Window_PetPopupInfo(Clone)/Name",
				"click " + Hud + "Window_PetPopupInfo(Clone)/Button_Close", "click " + Hud + "Window_PetCatchSuccess(Clone)/Button_Together", "wait 1",
				"click " + Hud + "Window_MainMenu(Clone)/Button_Pet", "wait 1", "show " + House + "EquipPet", "click " + House + "Button_Close", "wait 1");
			Assert.Contains("Window_PetCatchFail(Clone)/Title", text);
			Assert.Contains("Window_PetCatchSuccess(Clone)/Name  \"こいぬ\"", text);
			Assert.Contains("Window_PetPopupInfo(Clone)/Name  \"こいぬ\"", text);
			Assert.Contains(House + "EquipPet/Name  \"こいぬ\"", text);

			// Count of 3002 before the care run; it must drop by exactly 5.
			int carrots = hana.StackItems.GetValueOrDefault(3002);
			// Opens the bag's use tab, picks the treat by its label, uses it to open pet care,
			// drags food onto the pet, prints its level, then evolves, sends the pet, and prints
			// the notice, the house and the post box.
			text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Hud + "Window_Inventory(Clone)/Tab_Use", "click InventorySlot(Clone)/Item=ペットのおやつ",
				"wait 1", "click " + Hud + "Window_ItemInfo(Clone)/Button_Use", "wait 1", "drag " + Hud + "Window_PetCare(Clone)/Scroll/UseNode/PetFoodSlot(Clone) 250 250 0.5", "wait 2",
				"show " + Hud + "Window_PetCare(Clone)/Level", "click " + MsgBox + "Type1/Button_Ok", "click " + Hud + "Window_PetCare(Clone)/Button_Close",
				"click " + Hud + "Window_Inventory(Clone)/Button_Close", "wait 1", "click " + Hud + "Window_MainMenu(Clone)/Button_Pet", "wait 1", "click " + House + "Button_Evolution", "wait 1",
				"click " + Hud + "Window_PetEvolutionReady(Clone)/Button_Evolution", "wait 2", "click " + Hud + "Window_PetEvolutionResult(Clone)/Button_Confirm", "wait 1",
				"show " + House + "EquipPet/Evolution", "click " + House + "EquipPet", "click " + Hud + "Window_PetHouseTooltip(Clone)/Button_Send", "wait 1",
				"click " + Hud + "Window_PetSend(Clone)/Button_Send", "wait 1", "show UI_Common(Clone)/Camera/Window_CommonNotify(Clone)/Message", "show " + House,
				"click " + House + "Button_Close", "wait 1", "click " + Hud + "Window_MainMenu(Clone)/Button_Post", "wait 1", "show " + Hud + "Window_PostBox(Clone)/Scroll",
				"click " + Hud + "Window_PostBox(Clone)/Button_Close", "wait 1");
			Assert.Contains("Window_PetCare(Clone)/Level  \"MAX\"", text);
			// Unity writes this text when a coroutine is started on an inactive object; none may
			// appear during the run.
			Assert.DoesNotContain("Coroutine couldn't be started", text);
			Assert.Contains(House + "EquipPet/Evolution  \"2\"", text);
			Assert.Contains("Message  \"ペットを送りました。おくりものはポストにとどきます。\"", text);
			// Only output after the last pet house print is searched: after sending, no pet may be
			// equipped.
			Assert.DoesNotContain(House + "EquipPet", text.Substring(text.LastIndexOf("> show " + House)));
			Assert.Contains("PostSlot(Clone)/Message  \"A gift from Puppy.\"", text);
			// Example: 12 of 3002 before the care run must be 7 after it.
			Assert.Equal(carrots - 5, hana.StackItems.GetValueOrDefault(3002));
			Assert.Empty(hana.Pets);
		}

		// the pet along is not at its top level (or there is none): evolving is refused with the code's message
		[Fact]
		public void EvolvingWithoutAPetAtItsTopLevelIsRefused()
		{
			// Presses evolution with no top-level pet along, prints the one-button message box and
			// dismisses it.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Pet", "wait 1", "click " + House + "Button_Evolution", "wait 1",
				"show " + MsgBox + "Message", "click " + MsgBox + "Type1/Button_Ok", "click " + House + "Button_Close", "wait 1");
			Assert.Contains("Message  \"レベルが最大のペットだけが進化できます。\"", text);
			// The refusal must come before the evolution ready window ever opens.
			Assert.DoesNotContain("Window_PetEvolutionReady", text);
		}
	}
}
