/*
 * Tests the room selection view: sliding between rooms, unlocking, saving the chosen room and
 * leaving without a change. Debug output is sent to a StringWriter for each test, so log lines
 * such as design events and level loads can be asserted, and Dispose puts the old writer back.
 * Open and Do wait 3.5 seconds after each step, the time a room needs to finish loading. The saved
 * room is read back through the PlayerPrefs key SelectedRoomID.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 21: choosing the room the game is played in (EnvironmentSelectionView).</summary>
    public class RoomSelectionTests : IDisposable
    {
        readonly StringWriter log = new StringWriter();
        /// <summary>
        /// Debug.output is static, so the writer in place before the test is kept and restored in
        /// Dispose.
        /// </summary>
        readonly TextWriter output = Debug.output;

        public RoomSelectionTests() { Debug.output = log; }
        public void Dispose() { Debug.output = output; }

        /// <summary>The selection panel's room button, and the room's fade until it has loaded.</summary>
        static void Open(Game game)
        {
            game.Do("show SelectionView");
            game.Do("show EnvironmentSelectionView");
            // Waits for the first room's fade to end before any command is sent.
            game.Do("run 3.5");
        }

        static void Do(Game game, string command)
        {
            game.Do("call EnvironmentSelectionView " + command);
            game.Do("run 3.5");
        }

        [Fact]
        public void TheChosenRoomIsSavedAndTheNextLevelIsPlayedInIt()
        {
            Game game = new Game();
            Open(game);
            Assert.Contains("labelTitle: \"[ Drawing Room ]\"", game.Screen());
            Do(game, "OnSlideRight");
            Assert.Contains("labelTitle: \"[ Stadium ]\"", game.Screen());
            game.Do("call EnvironmentSelectionView OnUnlockRoom");
            // The second room is locked, and asking to unlock it shows its price of 5000.
            Assert.Contains("lockMessageView/labelPrice: \"5000\"", game.Screen());
            game.Do("call EnvironmentSelectionView UnlockItem");
            Assert.False(DataManager.instance.tableTennisData.RoomLockStatus[1]);

            GuiManager menus = GuiManager.instance;
            game.Do("call EnvironmentSelectionView SelectRoom");
            Assert.Equal(1, PlayerPrefs.GetInt("SelectedRoomID"));
            Assert.Contains("roomSelectedPanel/label: \"Stadium has been selected.\"", game.Screen());
            // Selecting saves the room index, confirms it on screen and logs its design event.
            Assert.Contains("Design event : EnvironmentUsed:Stadium", log.ToString());
            // hiding the view goes back to the selection panel, in the same menus
            game.Do("run 1");
            // Reference equality shows that the GuiManager was not rebuilt when the view was
            // hidden.
            Assert.True(menus == GuiManager.instance);
            Assert.DoesNotContain("[EnvironmentSelectionView]", game.Screen());

            game.Play(0);
            // Playing a level after the selection logs this load.
            Assert.Contains("LoadLevelAsync 3", log.ToString());
            Assert.True(LevelManager.Instance.isServiceStarted);
            Open(game);
            // Reopening the view starts on the saved room, not the first one.
            Assert.Contains("labelTitle: \"[ Stadium ]\"", game.Screen());
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void SlidingStopsAtTheFirstAndTheLastRoom()
        {
            Game game = new Game();
            Open(game);
            // Sliding left from the first room stays on it.
            Do(game, "OnSlideLeft");
            Assert.Contains("labelTitle: \"[ Drawing Room ]\"", game.Screen());
            for (int i = 0; i < 4; i++)
                Do(game, "OnSlideRight");
            Assert.Contains("labelTitle: \"[ Training Hall ]\"", game.Screen());
            Assert.Equal(3, ((EnvironmentSelectionView)TableTennisHost.Host.Find("EnvironmentSelectionView")).selectedRoomIndex);
        }

        [Fact]
        public void ArrowsAndSelectWaitForTheRoomOnItsWay()
        {
            Game game = new Game();
            Open(game);
            game.Do("call EnvironmentSelectionView OnSlideRight");
            // This second slide comes while the first room is still arriving, and the test expects
            // it to have no effect.
            game.Do("call EnvironmentSelectionView OnSlideRight");
            game.Do("call EnvironmentSelectionView SelectRoom");
            // Select and cancel are also sent during the move: nothing is saved and the view stays
            // open.
            game.Do("call EnvironmentSelectionView CancelSelection");
            game.Do("run 3.5");
            Assert.Contains("labelTitle: \"[ Stadium ]\"", game.Screen());
            Assert.False(PlayerPrefs.HasKey("SelectedRoomID"));
            // Once the room has arrived, selecting saves it.
            game.Do("call EnvironmentSelectionView SelectRoom");
            Assert.Equal(1, PlayerPrefs.GetInt("SelectedRoomID"));
            Assert.Contains("roomSelectedPanel/label: \"Stadium has been selected.\"", game.Screen());
        }

        [Fact]
        public void CancelTheTopBarsBackAndEscapeKeepTheSavedRoom()
        {
            Game game = new Game();
            // The room is saved before the restart so that the restarted game starts with it.
            PlayerPrefs.SetInt("SelectedRoomID", 2);
            game = game.Restart();
            // Each way out is tried in turn, after sliding away from the saved room, and none of
            // them may change the saved 2.
            foreach (string back in new[] { "call EnvironmentSelectionView CancelSelection", "call TopBarView OnTopBack", "key Escape" })
            {
                Open(game);
                Assert.Contains("labelTitle: \"[ Tournament Arena ]\"", game.Screen());
                Do(game, "OnSlideRight");
                game.Do(back);
                game.Do("run 1");
                Assert.DoesNotContain("[EnvironmentSelectionView]", game.Screen());
                Assert.Contains("GuiManager/selectionPanel: [SelectionView]", game.Screen());
                Assert.Equal(2, PlayerPrefs.GetInt("SelectedRoomID"));
            }
            Assert.Empty(Engine.errors);
        }
    }
}
