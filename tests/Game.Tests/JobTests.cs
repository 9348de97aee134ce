// One test a job the game offers, run through the player as a user runs it.
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// Drives the game through the Play harness with the text commands a user gives (tap, swipe,
    /// cell, wait, back, pause, resume, quit), then checks the printed screens and command output
    /// with Field and Coins. Level1 and Level2 hold the swipes that solve the first two levels, and
    /// most tests reach level 2 through ToLevel2 before checking one feature. Some tests run a
    /// local Server that answers the game's config or country request. Several tests quit and call
    /// Start again on the same Play to check what survives a restart. GridLetters and
    /// ToNewestLevelAndReveal are helpers that read the grid and use the developer panel to skip
    /// ahead.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Swiping both words finishes the first level; FinishALevel expects the GameComplete
        /// screen one second later.
        /// </summary>
        static readonly string[] Level1 = { "swipe WHO", "swipe HOW" };
        /// <summary>
        /// All three words use the wheel letters T E A; in StarWords, TEA alone fills three starred
        /// cells.
        /// </summary>
        static readonly string[] Level2 = { "swipe EAT", "swipe TEA", "swipe ATE" };

        [Fact]
        public void Launch_OpensHomeWithTheOnlineConfig()
        {
            // The server sends the same config, with init_coins 321, for any URL it is asked.
            // Coins of 321 on Home therefore show that the downloaded config was used.
            using (var server = new Server(url => Server.Config(("init_coins", "321"))))
            using (var game = new Play(server.Url + "WordServer/ws_config2.json"))
            {
                // A log that ends at 100% means loading finished before Home is read.
                Assert.EndsWith("100%\n", game.Session.StartupLog);
                var screen = game.Screen;
                Assert.StartsWith("== Home ==", screen);
                Assert.Equal(321, Coins(screen));
                Assert.Equal("1", Field(screen, "Day"));
                Assert.Equal("0", Field(screen, "Brilliance"));
                Assert.Contains("playing: background_music", screen);
            }
        }

        [Fact]
        public void PlayALevel_RevealsWrongAndRepeatedWords()
        {
            using (var game = new Play().Collected())
            {
                game.Do("tap Play");
                Assert.Contains("wheel: W H O", game.Screen);
                // Do returns what its commands printed, and a correct word plays the word_right
                // clip.
                Assert.Contains("word_right", game.Do("swipe WHO"));
                Assert.Contains("  W*H*O*\n", game.Screen);
                // These steps leave level 2 open with EAT already found, so the next swipes can
                // test a non-word and a repeated word.
                game.Do("swipe HOW", "tap Next", "tap GotIt", "swipe EAT");

                // Calling Session.Swipe and Play.Frames directly lets the test choose how many
                // frames run before it reads the feedback.
                Session.Swipe("AET");
                Play.Frames(3);
                Assert.Equal("Not a word", Field(game.Screen, "Feedback"));
                // A wrong word resets the saved combo to 0. The default of -1 tells a reset apart
                // from a missing key.
                Assert.Equal(0, PlayerPrefs.GetInt("playing_Game_Combo_Key", -1));

                Session.Swipe("EAT");
                // A repeated word must make its first cell animate: that cell's scale after 2
                // frames should differ from its scale at rest.
                var cell = LetterGridLayout.Instance.LevelPuzzle_CellDictionary["EAT"][0];
                Vector3 rest = cell.transform.localScale;
                Play.Frames(2);
                Assert.NotEqual(rest, cell.transform.localScale);
                Assert.Equal("word_already", Engine.PlayedClips.Last());
            }
        }

        [Fact]
        public void FinishALevel_GoesOnAndProgressSurvivesARestart()
        {
            using (var game = new Play().Collected())
            {
                game.Do("tap Play");
                game.Do(Level1);
                // wait 1 gives the completion screen time to appear, and screen prints it.
                var complete = game.Do("wait 1", "screen");
                Assert.StartsWith("== GameComplete ==", complete);
                Assert.Equal("WEEK 1/7", Field(complete, "SeriesProgress"));
                Assert.Equal("1", Field(complete, "Tomorrow"));
                Assert.NotEqual("0", Field(complete, "Brilliance"));

                // Level 2 is left unfinished, with EAT found and one hint used, before quit ends
                // the session.
                game.Do("tap Next", "tap GotIt", "swipe EAT", "tap Hint", "quit");
                Assert.True(game.Session.Ended);
                // Start relaunches in the same Play, so the checks below read saved progress. They
                // expect Day 2, and level 2 with EAT plus its hinted letter, which gives 3 + 1 = 4
                // grid letters.
                game.Start();
                Assert.Equal("2", Field(game.Screen, "Day"));
                game.Do("tap Play", "tap GotIt");
                var grid = game.Screen;
                Assert.Contains("wheel: T E A", grid);
                Assert.Contains("  E A T*\n", grid);
                Assert.Equal(4, GridLetters(grid));
            }
        }

        [Fact]
        public void BonusWords_PayAndListWithMeaning()
        {
            using (var game = new Play().Collected())
            {
                // ToLevel2 returns the Play, so calls can be chained onto it.
                game.ToLevel2();
                int before = Coins(game.Screen);
                // AT uses wheel letters but is not in the grid, so it counts as a bonus word.
                Assert.Contains("word_bonus", game.Do("swipe AT"));
                var screen = game.Do("tap GotIt", "screen");
                // A bonus word pays 5 coins, and the count of bonus words becomes 1.
                Assert.Equal(before + 5, Coins(screen));
                Assert.Equal("1", Field(screen, "BonusCount"));
                game.Do("tap BonusWords", "tap AT");
                Assert.Contains("expresses location or arrival", game.Screen);

                game.Do("quit");
                game.Start();
                game.Do("tap Play", "tap GotIt");
                // The bonus count is kept across the restart while the level is still unfinished.
                Assert.Equal("1", Field(game.Screen, "BonusCount"));
                game.Do(Level2);
                // Close shuts the popup that follows a finished level 2 (the Rate popup in
                // Rate_ShakesThenOpensTheStoreOrMails). Going to the next level then resets the
                // bonus count to 0.
                game.Do("tap Close", "tap Next");
                Assert.Equal("0", Field(game.Screen, "BonusCount"));
            }
        }

        [Fact]
        public void StarWords_MarkCellsAndPayPerLetter()
        {
            using (var game = new Play().Collected())
            {
                game.ToLevel2();
                var screen = game.Screen;
                // Starred blanks mark the star cells; the three in this column are the letters TEA
                // fills.
                Assert.Contains("  _ _ _*\n      _*\n      _*_ _", screen);
                int before = Coins(screen);
                game.Do("swipe TEA");
                // Three star letters at 2 coins each: before + 6.
                Assert.Equal(before + 3 * 2, Coins(game.Screen));
            }
        }

        [Fact]
        public void Hint_SpendsCoinsOrOpensTheShop()
        {
            // The player starts with 120 coins and a daily reward that prob 1 makes certain:
            // half-price hints with a count of 600. The timer read below is expected to be near
            // ten minutes.
            using (var server = new Server(url => Server.Config(("init_coins", "120"),
                ("daily_reward", "[{\"type\":\"half_price_hint\",\"count\":600,\"prob\":1}]"))))
            using (var game = new Play(server.Url))
            {
                game.Do("tap Collect", "tap Play");
                game.Do(Level1);
                game.Do("tap Next", "tap GotIt");
                var screen = game.Screen;
                Assert.Equal("25", Field(screen, "HintPrice"));
                // The timer may tick below 10:00 before it is read, so a value from 09:00 to 10:59
                // is accepted.
                Assert.Matches("^(09|10):[0-5][0-9]$", Field(screen, "HalfPriceTime"));
                int before = Coins(screen);
                game.Do("tap Hint");
                screen = game.Screen;
                // Both results are accepted: the 25-coin price alone, or the price less the 2
                // coins that one star letter pays in StarWords.
                Assert.Contains(Coins(screen), new[] { before - 25, before - 25 + 2 });
                Assert.Equal(1, GridLetters(screen));
                // Taps Hint until the Shop popup is listed. The cap of 8 tries keeps the loop
                // finite.
                for (int i = 0; i < 8 && !screen.Contains("popups: Shop"); i++) screen = game.Do("tap Hint", "screen");
                Assert.True(Coins(screen) < 25);
                Assert.Equal("You need more coins!", Field(screen, "NeedMoreCoins"));
            }
        }

        static int GridLetters(string screen)
        {
            // Takes the lines after "grid:" while they start with two spaces, and counts only
            // letters, so '_' blanks and '*' marks are left out. For example, "  E A T*" gives 3.
            return screen.Split('\n').SkipWhile(l => l != "grid:").Skip(1).TakeWhile(l => l.StartsWith("  ")).Sum(l => l.Count(char.IsLetter));
        }

        [Fact]
        public void Shuffle_MovesTheLetters()
        {
            using (var game = new Play().Collected())
            {
                game.ToLevel2();
                string before = Field(game.Screen, "wheel");
                Assert.Contains("shuffle", game.Do("tap Shuffle"));
                string after = Field(game.Screen, "wheel");
                Assert.NotEqual(before, after);
                // Sorting both strings shows that the shuffle changed only the order, not the
                // letters.
                Assert.Equal(before.OrderBy(c => c), after.OrderBy(c => c));
            }
        }

        [Fact]
        public void WordMeanings_ShowForFoundWordsAndCells()
        {
            using (var game = new Play().Collected())
            {
                // With only EAT found, the dictionary has a single page, so there is no NextWord
                // button.
                game.ToLevel2().Do("swipe EAT", "tap Dictionary");
                Assert.Equal("EAT", Field(game.Screen, "CurrentWord"));
                Assert.DoesNotContain("[NextWord]", game.Screen);
                game.Do("tap Close", "swipe TEA", "tap Dictionary");
                Assert.Equal("EAT", Field(game.Screen, "CurrentWord"));
                game.Do("tap NextWord");
                // Pages follow the order the words were found: EAT first, then TEA.
                Assert.Equal("TEA", Field(game.Screen, "CurrentWord"));
                // cell takes the column, then the row. 0 0 is the E of EAT, 3 2 is a letter of ATE
                // (not yet found), and 2 0 is the T that EAT and TEA share.
                game.Do("tap Previous", "tap Close", "cell 0 0");
                Assert.Contains("Meaning: <size=70>eat</size> / 1.(verb) put food into the mouth", game.Screen);
                game.Do("tap Close", "cell 3 2");
                Assert.Equal("Use a hint to reveal this letter", Field(game.Screen, "HintTip"));

                // A word with no meaning keeps its own page, and the other word keeps its meaning.
                WordDictionary.Instance.AllWordDictionary.Remove("eat");
                game.Do("cell 2 0");
                Assert.StartsWith("Sorry", Field(game.Screen, "Meaning"));
                // The shared cell offers a page for each of its words, and Word2 switches to the
                // second one.
                game.Do("tap Word2");
                Assert.StartsWith("<size=70>tea</size>", Field(game.Screen, "Meaning"));
            }
        }

        [Fact]
        public void Chapters_ShowSeriesAndLevelsAndUnlock()
        {
            using (var game = new Play().Collected())
            {
                game.ToLevel2().Do("tap Chapters");
                var list = game.Screen;
                Assert.StartsWith("== ChapterSelect ==", list);
                Assert.Contains("buttons: [Shop] [Back] [Developer] [Dawn]", list);
                // Besides Dawn, two series are listed as locked.
                Assert.Contains("locked: [WordSet] [WordSet]", list);
                game.Do("tap Dawn");
                var levels = game.Screen;
                Assert.Contains("buttons: [Shop] [Back] [Developer] [1] [2]", levels);
                // Levels 1 and 2 are open after reaching level 2; levels 3 to 7 of Dawn stay
                // locked.
                Assert.Contains("locked: [3] [4] [5] [6] [7]", levels);
                game.Do("back");
                Assert.StartsWith("== ChapterSelect ==", game.Screen);
                game.Do("tap Dawn", "tap 1");
                Assert.Contains("wheel: W H O", game.Screen);
                // back and then Play return to the newest level, which is 2, and not to the
                // replayed level 1.
                game.Do("back", "tap Play");
                game.Do(Level2);
                game.Do("tap Close", "tap Next", "tap GotIt", "tap GotIt", "tap Chapters", "tap Dawn", "tap 2");
                game.Do(Level2);
                // Replaying Dawn level 2 from the list shows the series at 2/7.
                Assert.Equal("Dawn 2/7", Field(game.Do("wait 1", "screen"), "SeriesProgress"));
                game.Do("tap Close", "tap Next");
                // Dawn ends at level 7, so revealing level 7 completes the series.
                var complete = ToNewestLevelAndReveal(game, 7);
                Assert.Equal("WEEK PUZZLES COMPLETE!", Field(complete, "SeriesCompleteText"));
                game.Do("tap Next", "wait 2");
                list = game.Screen;
                Assert.Contains("buttons: [Morning] [Go]", list);
                Assert.Equal("Series complete! The next series is open.", Field(list, "Tip"));
                // Morning starts at level 8, so level numbers carry on across series: 8 to 14,
                // then Noon with 15 to 21.
                game.Do("tap Go", "tap 8");
                complete = ToNewestLevelAndReveal(game, 14);
                int before = Coins(complete);
                // Finishing the second series offers 50 coins, which are added when the series
                // list returns.
                Assert.Equal("50", Field(complete, "Collect"));
                game.Do("tap Next", "wait 2");
                list = game.Screen;
                Assert.Equal(before + 50, Coins(list));
                Assert.Contains("[Dawn] [Morning] [Noon]", list);
                // Cutting the screen at the Noon entry makes Field read Noon's Progress, not that
                // of an earlier series.
                Assert.Equal("15-21", Field(list.Substring(list.IndexOf("SeriesName: Noon")), "Progress"));
            }
        }

        /// <summary>From the play screen, the developer panel steps to the newest level and reveals it.</summary>
        static string ToNewestLevelAndReveal(Play game, int level)
        {
            game.Do("tap Developer");
            // Starts from the saved level order and taps NextLevel once per step. Going from 2 to
            // 7 takes five taps.
            for (int i = GameData.Instance.LastPlayingLevelOrder; i < level; i++) game.Do("tap NextLevel");
            return game.Do("tap RevealAll", "tap CloseDeveloper", "wait 2", "screen");
        }

        [Fact]
        public void Settings_SwitchAndKeepTheirState()
        {
            using (var game = new Play().Collected())
            {
                game.Do("tap Settings", "tap Sound", "tap Music");
                var screen = game.Screen;
                Assert.Equal("off", Field(screen, "SoundState"));
                Assert.Equal("off", Field(screen, "MusicState"));
                Assert.DoesNotContain("playing: background_music", screen);
                // With sound off, the output of the swipe has no sound line.
                Assert.DoesNotContain("sound:", game.Do("tap Close", "tap Play", "swipe WHO"));
                game.Do("quit");
                game.Start();
                // Both switches stay off after the restart, so no music plays.
                Assert.DoesNotContain("playing: background_music", game.Screen);
                game.Do("tap Settings");
                Assert.Equal("off", Field(game.Screen, "SoundState"));
                game.Do("tap Music", "tap Notifications");
                screen = game.Screen;
                // Turning music back on restarts the background music.
                Assert.Contains("playing: background_music", screen);
                Assert.Equal("off", Field(screen, "NotificationsState"));
            }
        }

        [Fact]
        public void Shop_AnswersUnpaidAndOffersTheVideo()
        {
            using (var game = new Play().Collected())
            {
                int before = Coins(game.Screen);
                game.Do("tap Shop", "tap Coins240", "tap RemoveAds");
                var screen = game.Screen;
                // The purchases go unpaid in this run, so the coins and the remove-ads key stay
                // unchanged.
                Assert.Equal(before, Coins(screen));
                Assert.Equal(0, PlayerPrefs.GetInt("DontShowADEveryAgain", 0));
                game.Do("tap Close", "wait 1");
                screen = game.Screen;
                // One second after the shop closes, the free-coins video offer pops up.
                Assert.Contains("popups: FreeCoinsRewardVideoPanel", screen);
                Assert.Equal("Get 20     free for watching a video!", Field(screen, "Offer"));
            }
        }

        [Fact]
        public void FreeCoins_ForAVideoFromThePlayScreen()
        {
            using (var game = new Play().Collected())
            {
                game.ToLevel2();
                int before = Coins(game.Screen);
                Assert.Contains("[Video]", game.Screen);
                game.Do("tap Video", "wait 3");
                // The video pays 20 coins within the 3 waited seconds.
                Assert.Equal(before + 20, Coins(game.Screen));

                // The next video loads while Home is shown: the play screen's button stays hidden.
                game.Do("back", "wait 5");
                Assert.True(AdController.Instance.rewardVideoReady);
                // AllSceneObjects is used because GameObject.Find returns only active objects, and
                // this button is expected to be inactive.
                Assert.False(Engine.AllSceneObjects().First(go => go.name == "Video").activeSelf);
            }
        }

        [Fact]
        public void Ads_BannerAndInterstitialThenTheRemoveAdsGuide()
        {
            using (var game = new Play().Collected())
            {
                game.ToLevel2();
                game.Do(Level2);
                var screen = game.Do("wait 1", "screen");
                Assert.Contains("banner: shown", screen);
                // The bottom view is raised above the banner.
                Assert.True(((RectTransform)GameObject.Find("BottomView").transform).anchoredPosition.y > 0);
                game.Do("tap Close", "tap Next", "wait 2");
                // Moving on to level 3 records it as the level of the last interstitial.
                Assert.Equal(3, PlayerPrefs.GetInt("last_Show_Interstital_level_Key"));
                Assert.Contains("Tip: Tired of ads? Remove them in the shop.", game.Screen);
            }
        }

        [Fact]
        public void Rate_ShakesThenOpensTheStoreOrMails()
        {
            using (var game = new Play().Collected())
            {
                game.ToLevel2();
                game.Do(Level2);
                Assert.Contains("popups: Rate", game.Screen);
                // Submit with no star chosen is expected to start the shake animation on the
                // stars.
                Session.Tap("Submit");
                Assert.True(GameObject.Find("Star1").GetComponent<GUIRotateSeqenceAnimation>().enabled);
                Assert.Contains("store page opened", game.Do("wait 1", "tap Star5", "tap Submit"));
            }
            // This is a fresh Play, so the low rating starts from the same point as the five-star
            // one above.
            using (var game = new Play().Collected())
            {
                game.ToLevel2();
                game.Do(Level2);
                // Three stars lead to a support mail with a screenshot, instead of the store page.
                var mail = game.Do("tap Star3", "tap Submit", "wait 1");
                Assert.Contains("e-mail: Game Support", mail);
                Assert.True(File.Exists(Path.Combine(game.Dir, "ScreenShot.png")));
            }
        }
    

        [Fact]
        public void DailyReward_GrantsOnTheFirstLaunchOfADay()
        {
            using (var game = new Play())
            {
                var screen = game.Screen;
                Assert.Contains("popups: DailyReward", screen);
                Assert.Equal("50 coins", Field(screen, "Reward"));
                game.Do("tap Collect");
                // The start amount of 200 (seen in the second run) plus 50 gives 250.
                Assert.Equal(250, Coins(game.Screen));
                game.Do("quit");
                game.Start();
                // A second launch on the same day shows no reward.
                Assert.DoesNotContain("DailyReward", game.Screen);
            }
            // With seed 6, the reward drawn is half-price hints instead of coins.
            using (var game = new Play(seed: 6))
            {
                Assert.Equal("Half-price hints for 10 minutes", Field(game.Screen, "Reward"));
                game.Do("tap Collect", "tap Play");
                var play = game.Screen;
                Assert.Equal(200, Coins(play));
                Assert.Equal("10:00", Field(play, "HalfPriceTime"));
                Assert.Equal("25", Field(play, "HintPrice"));
            }
        }

        [Fact]
        public void Guides_WalkThroughTheFirstLevelsAndFinds()
        {
            using (var game = new Play().Collected())
            {
                game.Do("tap Play");
                Assert.Equal("Swipe W-H-O to make a word", Field(game.Screen, "Tip"));
                game.Do("swipe WHO");
                Assert.Equal("Now swipe H-O-W", Field(game.Screen, "Tip"));
                game.Do("swipe HOW", "tap Next");
                Assert.Equal("Find the star word for extra coins!", Field(game.Screen, "Tip"));
                game.Do("tap GotIt", "swipe AT");
                // A first bonus word brings its own tip.
                Assert.Equal("Bonus word! Extra words earn coins.", Field(game.Screen, "Tip"));
                game.Do("tap GotIt");
                game.Do(Level2);
                game.Do("tap Close", "tap Next", "wait 2");
                Assert.Contains("Tip: Stuck? Shuffle the letters or use a hint.", game.Screen);
            }
        }

        [Fact]
        public void BackAndBackground_ClosePopupsGoBackAndRemind()
        {
            using (var game = new Play())
            {
                // This run skips Collected, so back closes the daily-reward popup that is open at
                // launch.
                game.Do("back");
                Assert.DoesNotContain("popups:", game.Screen);
                // Pausing with HOW still missing schedules a reminder that names it, and resuming
                // cancels it.
                game.Do("tap Play", "swipe WHO", "pause");
                var screen = game.Screen;
                Assert.Contains("reminder in", screen);
                Assert.Contains("Can you find the word HOW?", screen);
                game.Do("resume");
                Assert.DoesNotContain("reminder in", game.Screen);
                game.Do("swipe HOW", "tap Next", "tap GotIt", "back");
                Assert.StartsWith("== Home ==", game.Screen);
                // With notifications off, pausing schedules no reminder.
                game.Do("tap Settings", "tap Notifications", "tap Close", "pause");
                Assert.DoesNotContain("reminder in", game.Screen);
                // back on Home with nothing open ends the session.
                game.Do("resume", "back");
                Assert.True(game.Session.Ended);
            }
        }

        [Fact]
        public void SupportMail_CarriesTheDeviceAndPlayerInfo()
        {
            // The server answers the country request with DE, which the mail shows as Code:DE.
            using (var server = new Server(url => "{\"countryCode\":\"DE\"}"))
            using (var game = new Play(countryUrl: server.Url).Collected())
            {
                var mail = game.Do("tap Settings", "tap Support", "wait 1");
                Assert.True(File.Exists(Path.Combine(game.Dir, "ScreenShot.png")));
                Assert.Contains("e-mail: Game Support", mail);
                Assert.Contains(" | attachment " + Path.Combine(game.Dir, "ScreenShot.png"), mail);
                foreach (var info in new[] { "Version:Android OS", "Model:Headless stand-in phone", "Resolution:1080 * 1920", "Level:1", "Code:DE", "IAP:0" })
                    Assert.Contains(info, mail);
            }
        }

        [Fact]
        public void DeveloperPanel_TestModeAndTestTools()
        {
            using (var game = new Play().Collected())
            {
                game.Do("tap Developer", "tap AddCoins");
                var screen = game.Screen;
                Assert.Equal(750, Coins(screen));
                Assert.Equal("DPI:420", Field(screen, "DpiText"));
                Assert.Contains("gui: 33", screen);
                Assert.Equal("Sunrise", Field(screen, "ChapterName"));
                game.Do("tap BannerHeight");
                Assert.Equal("170", Field(game.Screen, "BannerHeightText"));
                var mover = GameObject.Find("PathMover").transform;
                Vector3 start = mover.position;
                game.Do("tap AnimatePath");
                Assert.NotEqual(start, mover.position);
                game.Do("tap UnlockAll", "tap CloseDeveloper", "tap Play", "tap Developer", "tap PreviousLevel");
                // The letters are sorted and joined, so the check ignores wheel order and spacing.
                Assert.Equal("ABOT", string.Concat(Field(game.Screen, "wheel").Where(char.IsLetter).OrderBy(c => c)));
                game.Do("tap NextLevel", "tap RevealAll", "wait 2");
                // RevealAll finishes the level, and the completion screen shows after wait 2.
                Assert.StartsWith("== GameComplete ==", game.Screen);
            }
        }
    }
}
