/*
 * Drives career mode through a Game harness of text commands ("show", "call Type Method args",
 * "run") and checks the GuiManager, DataManager and GameManager singletons and the text that
 * game.Screen() returns. The helpers at the top read the career level's current tournament and the
 * opponent named in a schedule. AtLevel and Next set game state directly, so a test can skip
 * profile set-up or rallies and go straight to the step it checks. Some tests call Restart and
 * then assert that the profile, energy, round or claimed reward are still there.
 */
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 19: the career's profile, its tournaments, the next match or the paid skip, the achievements.</summary>
    public class CareerTests
    {
        static TournamentGui Career { get { return GuiManager.instance.tournamentGui; } }
        /// <summary>
        /// Indexes Tournaments by the level's CurrentMatcheOrTournament on every read, so it
        /// follows that counter: once a won final moves the counter to 1, this names the second
        /// tournament.
        /// </summary>
        static Tournament Tournament { get { return Career.careerLevel.Tournaments[Career.careerLevel.CurrentMatcheOrTournament]; } }
        static TableTennisCareerData CareerData { get { return DataManager.instance.careerData; } }
        static string CpuLable { get { return GuiManager.instance.cpuLable.text; } }

        /// <summary>The name of the player's opponent in the schedule.</summary>
        static string Opponent(Dictionary<string, int[]> schedule)
        {
            // Takes the second id of group "A", which these tests treat as the player's pairing,
            // and looks up that player's name.
            return DataManager.instance.tableTennisData.GetPlayer(schedule["A"][1], true).PlayerName;
        }

        /// <summary>The career reached and a profile made, at that level, its matches played to one point.</summary>
        static Game AtLevel(PlayerLevel level)
        {
            Game game = new Game();
            game.Do("show TournamentGui");
            game.Do("call TournamentGui OnCreateProfile Asha 1");
            // Overrides the WARMUP level a new profile starts at, as the first test shows.
            CareerData.PlayerLevel = level;
            // With one point to win, a single point or a set winner ends each match.
            GameManager.instance.noOfPointsToWin = 1;
            return game;
        }

        /// <summary>The career match ends with that winner and the popup goes on.</summary>
        static void Next(Game game, Player winner)
        {
            // The winner is set before the call, so OnTournamentNext acts on it without any rally
            // being played.
            GameManager.instance.winningPlayer = winner;
            game.Do("call GuiManager OnTournamentNext");
        }

        [Fact]
        public void AProfilesTournamentMatchIsWonToTheQuarterFinalAndReadBackAtTheNextStart()
        {
            Game game = new Game();
            game.Do("show TournamentGui");
            Assert.Contains("tournamentGui/newProfilePanel: \"CREATE PROFILE\"", game.Screen());
            game.Do("call TournamentGui OnCreateProfile Asha 1");
            TableTennisData data = DataManager.instance.tableTennisData;
            Assert.True(data.HasProfileCreated);
            Assert.Equal("Asha", data.SelectedProfile);
            Assert.Same(data.PlayerProfiles[0], GameManager.instance.currentSelectedProfile);
            Assert.Equal(PlayerLevel.WARMUP, CareerData.PlayerLevel);
            Assert.False(Career.newProfilePanel.activeSelf);

            // the warm-up done
            CareerData.PlayerLevel = PlayerLevel.LOCAL;
            // One point to win, so GameOverPopupTests.Win can end the match at once.
            GameManager.instance.noOfPointsToWin = 1;
            game.Do("show MessageView");
            // Answering no here starts the tournament that the following asserts read: a career
            // tournament match at EASY against the scheduled opponent.
            game.Do("call MessageView OnNo");
            Tournament tournament = Tournament;
            Assert.Equal(MatchMode.CAREER, GameManager.instance.matchMode);
            Assert.True(GameManager.instance.isTournamentMatch);
            Assert.Equal(DifficultyLevel.EASY, GameManager.instance.difficultyLevel);
            Assert.Contains("scorePanel/cpuLable: \"" + Opponent(tournament.MatchSchedule) + "\"", game.Screen());
            // The energy totals asserted in this test drop by 10 for each match started: 90 here
            // and 80 at the quarter-final.
            Assert.Equal(90, CareerData.UserEnergy.TotalEnergy);

            GameOverPopupTests.Win(game);
            game.Do("call GameStatePopup OnCareerNext");
            game.Do("call ButtonMessageView OnCancel");
            // The won first-round match, OnCareerNext and the cancelled button message together
            // lead to the quarter-final and its opponent.
            Assert.Equal(MatchType.QUATERFINAL, tournament.PlayerCurrentMatchType);
            string quarterFinal = Opponent(tournament.QuarterFinalSchedule);
            Assert.Contains("scorePanel/cpuLable: \"" + quarterFinal + "\"", game.Screen());
            Assert.Equal(80, CareerData.UserEnergy.TotalEnergy);
            Assert.Empty(Engine.errors);

            // Restart returns a new Game, and later commands must go to it; the profile name and
            // the 80 energy must still hold after the restart.
            game = game.Restart();
            Assert.Equal("Asha", GameManager.instance.currentSelectedProfile.UserProfileName);
            Assert.Equal(80, CareerData.UserEnergy.TotalEnergy);
            game.Do("show TournamentGui");
            game.Do("show MessageView");
            // Answering yes this time brings back the saved quarter-final with the same opponent
            // label.
            game.Do("call MessageView OnYes");
            Assert.Equal(MatchType.QUATERFINAL, Tournament.PlayerCurrentMatchType);
            Assert.Equal(quarterFinal, CpuLable);
        }

        [Fact]
        public void EachWonRoundMeetsAWinnerOfTheLastAndAWonFinalOrALostMatchEndsTheTournament()
        {
            Game game = AtLevel(PlayerLevel.LOCAL);
            game.Do("call TournamentGui CreateNewTournament");
            Tournament tournament = Tournament;
            Next(game, Player.PLAYER);
            // Each round's opponent id must be among the ids of one group of the previous round:
            // group B of the first round for the quarter-final, group C of the quarter-final for
            // the semi-final, and group B of the semi-final for the final.
            Assert.Contains(tournament.QuarterFinalSchedule["A"][1], tournament.MatchSchedule["B"]);
            Next(game, Player.PLAYER);
            Assert.Contains(tournament.SemiFinalSchedule["A"][1], tournament.QuarterFinalSchedule["C"]);
            Next(game, Player.PLAYER);
            Assert.Contains(tournament.FinalSchedule["A"][1], tournament.SemiFinalSchedule["B"]);
            Assert.Equal(Opponent(tournament.FinalSchedule), CpuLable);
            Assert.Equal(MatchType.FINAL, tournament.PlayerCurrentMatchType);

            Next(game, Player.PLAYER);
            Assert.True(tournament.IsOver);
            Assert.Equal("Asha", tournament.FinalWinner);
            // The counter moves to 1 after one won final, but the level is neither completed nor
            // the state level unlocked.
            Assert.Equal(1, CareerData.LocalLevel.CurrentMatcheOrTournament);
            Assert.False(CareerData.LocalLevel.LevelStatus || CareerData.StateLevel.IsLevelUnlocked);
            Assert.True(Career.gameObject.activeSelf);
            // The career screen is shown again and the gameplay view is gone from the screen text.
            Assert.DoesNotContain("[GamePlayView]", game.Screen());

            game.Do("call TournamentGui CreateNewTournament");
            // A second tournament is appended. The Tournament property now reads index 1, so the
            // loss below is checked on this new tournament.
            Assert.Equal(2, CareerData.LocalLevel.Tournaments.Count);
            Next(game, Player.AI);
            // A lost match ends the tournament with an empty FinalWinner and leaves the counter at
            // 1.
            Assert.True(Tournament.IsOver && Tournament.FinalWinner == "");
            Assert.False(CareerData.LocalLevel.IsTournamentRunning);
            Assert.Equal(1, CareerData.LocalLevel.CurrentMatcheOrTournament);
            Assert.True(Career.gameObject.activeSelf);
        }

        [Fact]
        public void ALostMatchsSkipAnsweredUnpaidIsNotWonAndAPaidOneGoesToTheNextRound()
        {
            Game game = AtLevel(PlayerLevel.LOCAL);
            game.Do("call TournamentGui CreateNewTournament");
            Tournament tournament = Tournament;
            // These contacts are delivered during "run 1". With one point to win, they lose the
            // match, as the AI winner asserted below confirms.
            game.Contacts("TableTennisPlayer OnTriggerStay TableTennisBall", "TableTennisBall OnCollisionEnter SideAI");
            game.Do("run 1");
            game.Do("call GameStatePopup OnCareerNext");
            // The loss offers the SkipLocalLevel product, priced $0.99 on the popup.
            Assert.Equal(InAppPurchaseManager.InAppProducts.SkipLocalLevel, GuiManager.instance.lastProduct);
            Assert.Contains("buttonMessagePopup/buttonText: \"$0.99\"", game.Screen());

            ButtonMessageView popup = GuiManager.instance.buttonMessagePopup;
            // The first confirm only opens skipConfirmationPanel. The winner stays AI and the
            // round stays MATCH.
            game.Do("call ButtonMessageView OnConfirmClicked");
            Assert.True(popup.gameObject.activeSelf && popup.skipConfirmationPanel.activeSelf);
            Assert.Equal(Player.AI, GameManager.instance.winningPlayer);
            Assert.Equal(MatchType.MATCH, tournament.PlayerCurrentMatchType);

            game.Do("call ButtonMessageView OnConfirmClicked");
            Assert.True(popup.skipMatchPanel.activeSelf);
            // The second confirm shows skipMatchPanel. Only after TestPayNextPurchase does the
            // third confirm move the player to the quarter-final.
            SoomlaStore.TestPayNextPurchase();
            game.Do("call ButtonMessageView OnConfirmClicked");
            Assert.Equal(MatchType.QUATERFINAL, tournament.PlayerCurrentMatchType);
            Assert.Equal(Opponent(tournament.QuarterFinalSchedule), CpuLable);
        }

        [Fact]
        public void TheWarmUpPlaysItsFiveMatchesOneByOneThenTheLocalLevelIsReached()
        {
            Game game = AtLevel(PlayerLevel.WARMUP);
            game.Do("call TournamentGui CreateNewTournament");
            CareerLevel warmUp = CareerData.WarmupLevel;
            for (int match = 1; match <= 5; match++)
            {
                // Warm-up matches are not tournament matches, and each one is a single scheduled
                // game.
                Assert.False(GameManager.instance.isTournamentMatch);
                Assert.Equal(Opponent(Tournament.MatchSchedule), CpuLable);
                Next(game, Player.PLAYER);
                // Each win adds one to both the counter and the played list. Example: after the
                // third win both equal 3.
                Assert.Equal(match, warmUp.CurrentMatcheOrTournament);
                Assert.Equal(match, warmUp.MatchOrTournamentPlayed.Count);
                // The gameplay view stays active after wins 1 to 4 and is inactive after the
                // fifth.
                Assert.Equal(match < 5, GuiManager.instance.gamePlayView.gameObject.activeSelf);
            }
            Assert.True(warmUp.Tournaments.TrueForAll(t => t.IsOver && t.PlayerCurrentMatchType == MatchType.MATCH));
            Assert.True(warmUp.LevelStatus);
            Assert.True(CareerData.LocalLevel.IsLevelUnlocked);
            Assert.Equal(PlayerLevel.LOCAL, CareerData.PlayerLevel);
            // Five warm-up matches leave 50 energy, matching the 10 per match seen in the first
            // test.
            Assert.Equal(50, CareerData.UserEnergy.TotalEnergy);
        }

        [Fact]
        public void AReachedStarIsClaimedOnceAndARowWithoutANewStarHasNoClaim()
        {
            Game game = new Game();
            // A value of 50 is enough for the first star, although the row's description asks for
            // 100 friends.
            DataManager.instance.achievementData.UpdateAchievementValues(AchievementType.INVITE_FRIENDS, 50);
            long balls = DataManager.instance.tableTennisData.TotalPoints;
            game.Do("show AchivementPanel");
            Transform rows = GameObject.FindObjectOfType<AchivementPanel>().content;
            // There are 24 rows. The first row, INVITE_FRIENDS, shows a claim button; the second
            // row does not.
            Assert.Equal(24, rows.childCount);
            AchievementItem first = rows.GetChild(0).GetComponent<AchievementItem>(), other = rows.GetChild(1).GetComponent<AchievementItem>();
            Assert.Equal(AchievementType.INVITE_FRIENDS, first.achievementType);
            Assert.True(first.claimButton.activeSelf);
            Assert.False(other.claimButton.activeSelf);
            string screen = game.Screen();
            Assert.Contains("/lableTitle: \"Invite Your Friends\"", screen);
            Assert.Contains("/lableDescription: \"Invite 100 FaceBook Friends\"", screen);
            Assert.Contains("/lableReward: \"1000\"", screen);

            game.Do("call AchievementItem OnClaimRewards");
            Assert.Contains("popUpMessagePanel/labelMessage: \"Success! Reward Claimed.\"", game.Screen());
            // The claim adds the row's 1000 reward to TotalPoints and hides the button.
            Assert.Equal(balls + 1000, DataManager.instance.tableTennisData.TotalPoints);
            Assert.False(first.claimButton.activeSelf);
            game.Do("call AchievementItem OnClaimRewards");
            // Repeating the claim, and claiming on another item whose button is hidden, leave the
            // total unchanged.
            game.Do("call AchievementItem#1 OnClaimRewards");
            Assert.Equal(balls + 1000, DataManager.instance.tableTennisData.TotalPoints);

            game.Restart();
            // After Restart the total and the first IsStarsClaimed flag still hold.
            Assert.Equal(balls + 1000, DataManager.instance.tableTennisData.TotalPoints);
            Assert.True(DataManager.instance.achievementData.GetAchievement(AchievementType.INVITE_FRIENDS).IsStarsClaimed[0]);
        }
    }
}
