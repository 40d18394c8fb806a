/*
 * Checks the level map: which buttons are open, the lock messages, the tickets and the move into
 * the next region. StartWithProgress records a play count for each level through
 * OnLevelPlayedCompleted, then restarts so the map is built from saved data and opened. A button
 * counts as open when its background is white. The last test drives LevelUnlockManager directly
 * with OnLevelPlayed to pin down how clears, tickets and the region index move.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 4: the level map, its unlocking and tickets, and opening the next region.</summary>
    public class LevelMapTests
    {
        static List<LevelSelectionButton> Buttons() { return GuiManager.instance.levelSelectionView.levelButtons; }

        /// <summary>
        /// Open is read from the background colour alone: exactly white means open, and any tint
        /// means locked.
        /// </summary>
        static bool IsOpen(LevelSelectionButton button) { return button.backgroundImage.color == Color.white; }

        static Game StartWithProgress(params int[] subLevelsPlayed)
        {
            Game first = new Game();
            for (int i = 0; i < subLevelsPlayed.Length; i++)
                DataManager.instance.levelPlayerData.OnLevelPlayedCompleted(i, subLevelsPlayed[i]);
            // The restart drops the live state, so the map reflects only what was saved.
            Game game = first.Restart();
            game.Do("call LevelSelectionView ShowView");
            return game;
        }

        [Fact]
        public void AFreshPlayerHasLevelOneOpenAndTheRestLocked()
        {
            Game game = new Game();
            game.Do("call LevelSelectionView ShowView");
            string screen = game.Screen();
            // A new player sees buttons numbered up to 4 and none numbered 5, with no tickets out
            // of 4.
            Assert.Contains("LevelSelectionButton(Clone)/no: \"4\"", screen);
            Assert.DoesNotContain("no: \"5\"", screen);
            Assert.Contains("TicketBoxButton(Clone)/thisText: \"0 / 4\"", screen);

            game.Do("call LevelSelectionButton#0 OnLevelButtonClicked");
            Assert.Contains("textLevelNo: \"LEVEL 1-1\"", game.Screen());
            game.Do("call LevelSelectionButton#1 OnLevelButtonClicked");
            // A locked level shows which level must be cleared to unlock it, and does not open.
            Assert.Contains("textMsg: \"complete\\nlevel 1-1\\nto unlock\"", game.Screen());
            Assert.False(IsOpen(Buttons()[1]));
        }

        [Fact]
        public void ALockedLevelClickedAgainMidSpinEndsWhereItStarted()
        {
            Game game = new Game();
            game.Do("call LevelSelectionView ShowView");
            LevelSelectionButton button = Buttons()[1];
            // The wing positions are taken before any click so the end of the spin can be compared
            // with where it started.
            Vector3 wing1 = button.wing1.transform.localPosition, wing2 = button.wing2.transform.localPosition;
            game.Do("call LevelSelectionButton#1 OnLevelButtonClicked");
            game.Do("run 0.2");
            game.Do("call LevelSelectionButton#1 OnLevelButtonClicked");
            game.Do("run 1");
            Assert.Equal(wing1, button.wing1.transform.localPosition);
            Assert.Equal(wing2, button.wing2.transform.localPosition);
            // A second click 0.2 seconds into the spin must still end with both wings back in
            // place and the background turned a whole number of turns, to two decimal places.
            Assert.Equal(0, button.backgroundImage.transform.eulerAngles.y % 360, 2);
        }

        [Fact]
        public void SavedProgressOpensTheMapUpToTheNextLevel()
        {
            // Three levels played once: all four buttons are open, three levels are cleared and
            // two of four tickets are held.
            Game game = StartWithProgress(1, 1, 1);
            Assert.Equal(4, Buttons().Count);
            Assert.True(Buttons().TrueForAll(IsOpen));
            Assert.Equal(3, LevelUnlockManager.instance.noOfLevelCleared);
            string screen = game.Screen();
            Assert.Contains("star1: fill 1", screen);
            Assert.Contains("TicketBoxButton(Clone)/thisText: \"2 / 4\"", screen);

            game.Do("call TicketBoxButton OnTicketBoxClicked");
            // With tickets still missing, the hint's button reads Find, and clicking it closes the
            // hint.
            Assert.Contains("buttonText: \"Find\"", game.Screen());
            game.Do("call TicketHintView OnButtonClicked");
            Assert.False(GuiManager.instance.ticketHintView.gameObject.activeSelf);
        }

        [Fact]
        public void EveryTicketOfARegionOpensTheNextRegion()
        {
            // Level 1 played twice and the others once gives every ticket, which already moves
            // currentRegionIndex to 1, while the map keeps region 1's four buttons until Open is
            // clicked.
            Game game = StartWithProgress(2, 1, 1, 1);
            Assert.Equal(1, LevelUnlockManager.instance.regionsData.currentRegionIndex);
            Assert.Equal(4, Buttons().Count);
            game.Do("call TicketBoxButton OnTicketBoxClicked");
            Assert.Contains("buttonText: \"Open\"", game.Screen());

            game.Do("call TicketHintView OnButtonClicked");
            // Opening adds region 2's three levels: seven buttons, only the first new one open,
            // and a fresh count of 0 of 3 tickets.
            Assert.Equal(7, Buttons().Count);
            Assert.True(IsOpen(Buttons()[4]));
            Assert.False(IsOpen(Buttons()[5]));
            Assert.Contains("TicketBoxButton(Clone)/thisText: \"0 / 3\"", game.Screen());
            game.Do("call LevelSelectionButton#4 OnLevelButtonClicked");
            Assert.Contains("textLevelNo: \"LEVEL 5-1\"", game.Screen());
        }

        [Fact]
        public void ATicketComesOnTheTicketPlayAndAClearedLevelCountsOnce()
        {
            new Game();
            LevelUnlockManager unlock = LevelUnlockManager.instance;
            Level first = unlock.regionsData.regions[0].levels[0];
            // ticketOnIndex 1 means the first level pays its ticket on its second play, not on its
            // first.
            Assert.Equal(1, first.ticketOnIndex);

            unlock.OnLevelPlayed(first);
            Assert.Equal(1, unlock.noOfLevelCleared);
            Assert.Equal(0, unlock.noOfTicketsRecieve);
            Assert.True(first.WillGetTicket());
            Assert.False(first.IsTicketGot());

            // Replaying a cleared level adds the ticket but not a second clear.
            unlock.OnLevelPlayed(first);
            Assert.Equal(1, unlock.noOfLevelCleared);
            Assert.Equal(1, unlock.noOfTicketsRecieve);
            Assert.False(first.WillGetTicket());
            Assert.True(first.IsTicketGot());

            Level[] region = unlock.regionsData.regions[0].levels;
            // The region index stays 0 until the last level of the region is played; it then
            // becomes 1, with four levels cleared.
            for (int i = 1; i < region.Length; i++)
            {
                Assert.Equal(0, unlock.regionsData.currentRegionIndex);
                unlock.OnLevelPlayed(region[i]);
            }
            Assert.Equal(1, unlock.regionsData.currentRegionIndex);
            Assert.Equal(4, unlock.noOfLevelCleared);
        }
    }
}
