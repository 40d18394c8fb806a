/*
 * Plays each level type through scripted contacts and reads the level's score label, written as
 * count/target, to check its scoring rule and when it restarts or ends in LevelSuccessView.
 * Game.Play opens a level by number, the Game contact constants stand for hits and bounces on
 * either half, and "run" steps give the level time to react before the next rally. The last test
 * applies two boosts before play and checks their stock, the timer and the score.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 6: every level type wins by its own rule; the boosts in play.</summary>
    public class LevelTypeTests
    {
        /// <summary>Region 1 cleared with every ticket, so the levels of region 2 stand open too.</summary>
        static Game SecondRegionOpen() { return Game.WithProgress(2, 1, 1, 1, 0, 0); }

        /// <summary>
        /// Only the first score label is read; its text is count/target, e.g. 4/12.
        /// </summary>
        static string Score() { return GuiManager.instance.gamePlayLevelView.textScore[0].text; }

        [Fact]
        public void CricketScoresItsAreasAndTheBatAndPaysPointsAndTime()
        {
            Game game = SecondRegionOpen();
            game.Play(4);
            game.Contacts(Game.PlayerHits, Game.OnPlayerHalf, Game.OnAIHalf);
            // A player shot landing on the AI's half scores 4 toward the cricket target of 12, and
            // the next exchange brings the count to 9.
            Assert.Equal("4/12", Score());
            game.Contacts(Game.AIHits, Game.OnPlayerHalf, Game.PlayerHits);
            Assert.Equal("9/12", Score());
            // A landing on SideAI#1 completes the target, and the success view follows after one
            // second.
            game.Contacts("LevelBall OnCollisionEnter SideAI#1");
            game.Do("run 1");
            Assert.Contains("[LevelSuccessView]", game.Screen());
            LevelReward reward = LevelManager.Instance.levelReward;
            Assert.Equal(15, reward.points);
            Assert.True(reward.timeReward > 80);
            // PC ends as points plus time reward: 15 points plus a time reward above 80.
            Assert.Equal(reward.points + reward.timeReward, DataManager.instance.levelPlayerData.PC);
        }

        [Fact]
        public void BalloonsScoreTheirColourPopAndComeBack()
        {
            Game game = SecondRegionOpen();
            game.Play(5);
            Assert.Equal(20, Object.FindObjectsOfType<BalloonObject>().Length);
            BalloonObject first = Object.FindObjectsOfType<BalloonObject>()[0];
            // A balloon's value depends on its colour: red 3, green 5, any other 8.
            int point = first.type == BalloonType.RED ? 3 : first.type == BalloonType.GREEN ? 5 : 8;
            game.Contacts(Game.PlayerHits, "LevelBall OnTriggerEnter Hitable");
            Assert.Equal(point + "/15", Score());
            Assert.False(first.isAlive);
            // A popped balloon is alive again five seconds later.
            game.Do("run 5");
            Assert.True(first.isAlive);
            game.Contacts(Game.OnPlayerHalf, Game.OnAIHalf, Game.AIHits, Game.OnPlayerHalf, Game.PlayerHits);
            // The rally that follows adds 5 more with no balloon contact.
            Assert.Equal((point + 5) + "/15", Score());
        }

        [Fact]
        public void RallyCountsThePlayersHitsAndALostPointStartsAgain()
        {
            Game game = Game.WithProgress(2, 1);
            game.Play(2);
            game.ServeAndReturn();
            // Serve and return count two player hits toward the target of 3, and the ball on the
            // floor resets the count to 0.
            Assert.Equal("2/3", Score());
            game.Contacts("LevelBall OnCollisionEnter Floor");
            Assert.Equal("0/3", Score());
            // After two seconds a new serve starts; its two hits plus one more reach 3 and end the
            // level.
            game.Do("run 2");
            game.ServeAndReturn();
            game.Contacts(Game.PlayerHits);
            game.Do("run 1");
            Assert.Contains("[LevelSuccessView]", game.Screen());
        }

        [Fact]
        public void HitAreaCountsBouncesInTheAreaAndAMissInARowStartsAgain()
        {
            Game game = SecondRegionOpen();
            game.Play(6);
            game.Contacts(Game.PlayerHits, Game.OnPlayerHalf, Game.OnAIHalf);
            Assert.Equal("1/3", Score());
            // A return landing on SideAI#1 instead of the counted half is a miss and resets the
            // count; three bounces in the area then finish the level.
            game.Contacts(Game.AIHits, Game.OnPlayerHalf, Game.PlayerHits, "LevelBall OnCollisionEnter SideAI#1");
            Assert.Equal("0/3", Score());
            game.Contacts(Game.AIHits, Game.OnPlayerHalf, Game.PlayerHits, Game.OnAIHalf, Game.AIHits, Game.OnPlayerHalf, Game.PlayerHits, Game.OnAIHalf,
                Game.AIHits, Game.OnPlayerHalf, Game.PlayerHits, Game.OnAIHalf);
            game.Do("run 1");
            Assert.Contains("[LevelSuccessView]", game.Screen());
        }

        [Fact]
        public void ContinousPointCountsPointsWonAndALostPointInARowStartsAgain()
        {
            Game game = Game.WithProgress(2, 1, 1);
            game.Play(3);
            // A point is won when the player's shot bounces twice on the AI's half, and two
            // seconds pass between points.
            string[] pointWon = { Game.PlayerHits, Game.OnPlayerHalf, Game.OnAIHalf, Game.OnAIHalf };
            game.Contacts(pointWon);
            game.Do("run 2");
            game.Contacts(pointWon);
            Assert.Equal("2/3", Score());
            game.Do("run 2");
            // A shot landing once on the AI's half with nothing after it is a lost point, and the
            // run of won points starts again from 0.
            game.Contacts(Game.PlayerHits, Game.OnAIHalf);
            Assert.Equal("0/3", Score());
            for (int i = 0; i < 3; i++)
            {
                game.Do("run 2");
                game.Contacts(pointWon);
            }
            game.Do("run 1");
            Assert.Contains("[LevelSuccessView]", game.Screen());
        }

        [Fact]
        public void AppliedBoostsDoubleTimeAndPointsAndAreUsedUp()
        {
            Game game = Game.WithProgress(1, 1, 1, 1, 1);
            LevelPlayerData data = DataManager.instance.levelPlayerData;
            // One DOUBLE_POINT and two DOUBLE_TIME are stocked; applying both and playing uses up
            // one of each.
            data.SetBoostCount(BoostType.DOUBLE_POINT, 1);
            data.SetBoostCount(BoostType.DOUBLE_TIME, 2);
            game.Do("call LevelSelectionView ShowView");
            game.Do("call LevelSelectionButton#1 OnLevelButtonClicked");
            game.Do("call BoostItemView#0 OnClick");
            game.Do("call BoostItemView#1 OnClick");
            Assert.Equal(new[] { BoostType.DOUBLE_POINT, BoostType.DOUBLE_TIME }, BoostManager.Instance.appliedBoosts.ToArray());
            game.Do("call GamePlayLevelInfoView OnPlay");
            game.Do("run 6");
            Assert.Equal(0, data.GetBoostCount(BoostType.DOUBLE_POINT));
            Assert.Equal(1, data.GetBoostCount(BoostType.DOUBLE_TIME));
            // Under DOUBLE_TIME the level timer starts at 02 : 00.
            Assert.Equal("02 : 00", GuiManager.instance.gamePlayLevelView.textTime.text);
            game.ServeAndReturn();
            // With DOUBLE_POINT applied, a serve and return shows 10 of 18 and 10 coins.
            Assert.Equal("10/18", Score());
            Assert.Contains("textTotalCoins: \"Coins B: 10\"", game.Screen());
        }
    }
}
