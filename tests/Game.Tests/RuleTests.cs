// The rules the jobs rest on, related cases grouped, run inside a game started by the player.
using System;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// Each fact builds its own Play, which starts the game in a fresh temporary folder with seed 1
    /// and puts the game's statics back to their first values, so no fact sees another's coins,
    /// prefs or handlers.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Reports the clip a swipe caused. It counts Engine.PlayedClips before, runs the action,
        /// steps two frames so the game can react, and returns the newest clip only if the count
        /// grew, else null. An empty action therefore checks that nothing is left to play.
        /// </summary>
        static string LastSound(Action swipe)
        {
            int before = Engine.PlayedClips.Count;
            swipe();
            Frames(2);
            return Engine.PlayedClips.Count > before ? Engine.PlayedClips.Last() : null;
        }

        [Fact]
        public void PickedLetters_AreCheckedInOrder()
        {
            // Per ToLevel2, the board here holds EAT, TEA and ATE.
            using (var game = new Play().Collected().ToLevel2())
            {
                var handler = PickupedLetterHandler.Instance;
                int wrongLength = 0;
                // The event should fire once, for the four-letter ATET. Every later swipe is three
                // letters long.
                handler.onWordLengthWrong += () => wrongLength++;

                // A press and release with no letter picked must play nothing.
                Input.PressMouse(Vector3.zero);
                Frames(1);
                Input.ReleaseMouse();
                Assert.Null(LastSound(() => { }));

                // A right word raises the combo to 1, and a one-letter pick then plays letter1 and
                // sets the combo back to 0.
                Assert.Equal("word_right", LastSound(() => Session.Swipe("EAT")));
                Assert.Equal(1, GameData.Instance.PlayingGameCombos);
                Assert.Equal("letter1", LastSound(() => Session.Swipe("T")));
                Assert.Equal(0, GameData.Instance.PlayingGameCombos);

                // ATET still plays word_bonus while raising the wrong-length event.
                Assert.Equal("word_bonus", LastSound(() => Session.Swipe("ATET")));
                Assert.Equal(1, wrongLength);
                game.Do("tap GotIt");
                // With RequestMatchWord set, only that word is accepted, so TEA, a word of the
                // level, plays word_wrong. Setting it back to empty restores normal checking.
                handler.RequestMatchWord = "ATE";
                Assert.Equal("word_wrong", LastSound(() => Session.Swipe("TEA")));
                Assert.Equal("word_right", LastSound(() => Session.Swipe("ATE")));
                handler.RequestMatchWord = string.Empty;
                // An already matched word, a bonus word and a non-word each play their own clip,
                // and afterwards the combo sits at 0.
                Assert.Equal("word_already", LastSound(() => Session.Swipe("EAT")));
                Assert.Equal("word_bonus", LastSound(() => Session.Swipe("ETA")));
                Assert.Equal("word_wrong", LastSound(() => Session.Swipe("TAE")));
                Assert.Equal(0, GameData.Instance.PlayingGameCombos);
                Assert.Equal(1, wrongLength);

                // On Dawn level 1 (WHO, HOW) OH is not a level word and plays word_wrong.
                game.Do("wait 1", "tap Chapters", "tap Dawn", "tap 1");
                Assert.Equal("word_wrong", LastSound(() => Session.Swipe("OH")));
            }
        }

        [Fact]
        public void MatchedWords_AreSavedRestoredAndCompleteTheLevel()
        {
            using (var game = new Play().Collected().ToLevel2())
            {
                int oneToGo = 0;
                // Counts raises of onOneWordToGo, which the test expects once, after the wait.
                GameEventController.Instance.onOneWordToGo += () => oneToGo++;
                // Matched words are saved in swipe order, EAT then ATE, and the words left are
                // saved under a separate key.
                game.Do("swipe EAT", "swipe ATE");
                Assert.Equal("EAT,ATE", PlayerPrefs.GetString("matched_level_word"));
                Assert.Equal("TEA", PlayerPrefs.GetString("unmatched_level_word"));
                game.Do("wait 3");
                Assert.Equal(1, oneToGo);

                // Leaving and re-entering the level must rebuild the matched words and the grid
                // from those saved keys.
                game.Do("back", "tap Play");
                Assert.Equal(new[] { "EAT", "ATE" }, MatchedWordHandler.Instance.matchedLevelWord);
                Assert.Contains("  E A T*\n      _*\n      A*T E", game.Screen);
                // The last word completes the level, unlocks level 3 and deletes the saved matched
                // key.
                game.Do("swipe TEA");
                Assert.StartsWith("== GameComplete ==", game.Screen);
                Assert.Equal(3, GameData.Instance.UnlockLevel);
                Assert.False(PlayerPrefs.HasKey("matched_level_word"));
            }
        }

        [Fact]
        public void Hints_FollowTheirOrderSaveTheirCellsAndCompleteWords()
        {
            using (var game = new Play().Collected().ToLevel2())
            {
                var grid = LetterGridLayout.Instance;
                // Three hints go to EAT, TEA and ATE in turn and reveal each word's first cell.
                // The two keys store that order and the revealed cells in the exact strings below.
                game.Do("tap Hint", "tap Hint", "tap Hint");
                foreach (var word in new[] { "EAT", "TEA", "ATE" })
                    Assert.True(grid.LevelPuzzle_CellDictionary[word][0].isReveal);
                Assert.Equal("EAT,TEA,ATE", PlayerPrefs.GetString("save_hint_word"));
                Assert.Equal("0,2|0,2|0", PlayerPrefs.GetString("hint_word_index"));

                // With EAT and ATE matched, a fourth hint reveals TEA's second cell. The level
                // then completes after a wait, so hinted cells can finish the last word.
                game.Do("swipe EAT", "swipe ATE");
                game.Do("tap Hint");
                Assert.True(grid.LevelPuzzle_CellDictionary["TEA"][1].isReveal);
                Assert.StartsWith("== GameComplete ==", game.Do("wait 1", "screen"));
            }
            using (var game = new Play().Collected().ToLevel2())
            {
                // Writing the hint keys before re-entering checks that they are loaded: one saved
                // hint on TEA, cell 1.
                PlayerPrefs.SetString("save_hint_word", "TEA");
                PlayerPrefs.SetString("hint_word_index", "1");
                game.Do("back", "tap Play");
                Assert.Contains("      E*\n", game.Screen);
                int before = Coins(game.Screen);
                // Each swiped word pays 2 coins, so 2 words give before + 4. TEA counts as matched
                // without being swiped.
                game.Do("swipe EAT", "swipe ATE");
                Assert.Equal(before + 2 * 2, Coins(game.Screen));
                Assert.Contains("TEA", MatchedWordHandler.Instance.matchedLevelWord);
                Assert.StartsWith("== GameComplete ==", game.Do("wait 1", "screen"));
            }
        }

        [Fact]
        public void CoinsUnlockAndLevelPlaces_FollowTheData()
        {
            using (var game = new Play())
            {
                var data = GameData.Instance;
                // The new game starts at 200 coins. Spending 30 and getting 5 gives 175.
                Assert.Equal(200, data.CoinBalance);
                data.SpendCoin(30);
                data.GetCoin(5);
                Assert.Equal(175, data.CoinBalance);

                // UnlockLevel follows LastPlayingLevelOrder only upward: 4 raises it, while 2 and
                // 22 leave it at 4. LastPlayingLevelOrder itself still stores 22.
                data.LastPlayingLevelOrder = 4;
                Assert.Equal(4, data.UnlockLevel);
                data.LastPlayingLevelOrder = 2;
                Assert.Equal(4, data.UnlockLevel);
                data.LastPlayingLevelOrder = 22;
                Assert.Equal(4, data.UnlockLevel);
                Assert.Equal(22, data.LastPlayingLevelOrder);

                // 21 levels, 7 each in Dawn, Morning and Noon. Index 14, the first Noon level,
                // belongs to chapter Daylight.
                var levels = LevelData.Instance.allLevelsData;
                Assert.Equal(21, levels.Count);
                Assert.Equal(new[] { "Dawn", "Morning", "Noon" }.SelectMany(s => Enumerable.Repeat(s, 7)),
                    levels.Select(l => l.Series.name));
                Assert.Equal("Daylight", levels[14].Series.Chapter.package_name);
                // Index 8 is in Morning. Its set runs 8..14 and its chapter 1..14, so numbering is
                // 1-based and Dawn and Morning share one chapter.
                var morning = levels[8].Series;
                Assert.Equal(new[] { 8, 14, 1, 14 }, new[] { morning.firstLevelAtSet, morning.lastLevelAtSet, morning.Chapter.firstLevelAtChapter, morning.Chapter.lastLevelAtChapter });
            }
        }

        [Fact]
        public void Config_FallsBackToTheBundledFile()
        {
            // Nothing answers on port 9, so the coins come from the bundled config: 200.
            using (var game = new Play("http://127.0.0.1:9/none.json"))
                Assert.Equal(200, Coins(game.Screen));
            // The server answers 321 only after 4 seconds. The game still shows the bundled 200
            // and made exactly one request, so startup does not wait for the late answer.
            using (var slow = new Server(url => Server.Config(("init_coins", "321")), 4000))
            using (var game = new Play(slow.Url))
            {
                Assert.Equal(200, Coins(game.Screen));
                Assert.Equal(1, slow.Requests);
            }
        }

        [Fact]
        public void Ads_ShowByLevelAndTime()
        {
            using (var game = new Play())
            {
                var ads = AdController.Instance;
                var data = GameData.Instance;
                // A fresh game shows no banner. Unlocking level 3 turns it on.
                Assert.False(ads.ShouldShowBannerAD);
                data.UnlockLevel = 3;
                Assert.True(ads.ShouldShowBannerAD);

                // At level 3 the interstitial shows. A last show at level 2 blocks it. With the
                // last show at level 1, a show 30 s ago still blocks it and 61 s ago allows it.
                data.LastPlayingLevelOrder = 3;
                Assert.True(ads.ShouldShowInterstitalAD);
                PlayerPrefs.SetInt("last_Show_Interstital_level_Key", 2);
                Assert.False(ads.ShouldShowInterstitalAD);
                PlayerPrefs.SetInt("last_Show_Interstital_level_Key", 1);
                GUI.DevPackage.GUIPlayerPrefs.SetDate("last_Show_Interstital_Time_Key", DateTime.Now.AddSeconds(-30));
                Assert.False(ads.ShouldShowInterstitalAD);
                GUI.DevPackage.GUIPlayerPrefs.SetDate("last_Show_Interstital_Time_Key", DateTime.Now.AddSeconds(-61));
                Assert.True(ads.ShouldShowInterstitalAD);

                // DontShowADEveryAgain set to 1 turns off both kinds of ad.
                PlayerPrefs.SetInt("DontShowADEveryAgain", 1);
                Assert.False(ads.ShouldShowBannerAD);
                Assert.False(ads.ShouldShowInterstitalAD);
            }
        }

        [Fact]
        public void OnSale_ShowsByDayHourAndPoorLevelStarts()
        {
            // Days are numbered 1..7 with Sunday as 7, so today is never 0.
            int today = DateTime.Now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)DateTime.Now.DayOfWeek;
            // Builds a one-entry launch rule with probability 1, so the sale only depends on day
            // and hours.
            string launch(string days, string hours) => "[{\"days\":" + days + ",\"timespan\":" + hours + ",\"prob\":1}]";
            using (var server = new Server(url => Server.Config(("special_offer",
                "{\"popup_in_launch\":" + launch("[" + today + "]", "[0,24]") + ",\"popup_in_game\":{\"coins_less_than\":1000,\"last_x_levels\":[2]}}"))))
            using (var game = new Play(server.Url).Collected())
            {
                // Quitting and starting again is the second launch. The sale shows on this launch
                // and not on entering level 1, but shows again after finishing it.
                game.Do("quit");
                game.Start();
                Assert.Contains("popups: OnSale", game.Screen);
                game.Do("tap Close", "tap Play");
                Assert.DoesNotContain("OnSale", game.Screen);
                game.Do("swipe WHO", "swipe HOW", "tap Next");
                Assert.Contains("popups: OnSale", game.Screen);
            }
            // Joins two rules into one array: tomorrow all day, and today with an empty span. For
            // example, today 7 gives days [1], then [7] with [0,0]. Neither rule matches now.
            string neither = launch("[" + (today % 7 + 1) + "]", "[0,24]").TrimEnd(']') + "," + launch("[" + today + "]", "[0,0]").TrimStart('[');
            using (var server = new Server(url => Server.Config(("special_offer",
                "{\"popup_in_launch\":" + neither + ",\"popup_in_game\":{\"coins_less_than\":0,\"last_x_levels\":[1]}}"))))
            using (var game = new Play(server.Url).Collected())
            {
                game.Do("quit");
                game.Start();
                game.Do("tap Play");
                Assert.DoesNotContain("OnSale", game.Screen);
            }
        }

        [Fact]
        public void Purchases_PayOnlyWhenTheStoreIsPaid()
        {
            // Every verify request gets "yes". The URL carries the purchase data and signature
            // placeholders.
            using (var verify = new Server(url => "yes"))
            using (var game = new Play(null, verify.Url + "ws2.php?inapp_purchase_data={0}&inapp_data_signature={1}"))
            {
                // With the store unpaid, Coins240 adds nothing: 250 is the balance after
                // collecting, and no purchase is counted.
                game.Do("tap Collect", "tap Shop", "tap Coins240");
                Assert.Equal(250, Coins(game.Screen));
                Assert.Equal(0, GameData.Instance.IAPCount);

                // Once the store is paid, the purchase adds 240 (250 to 490), counts one purchase
                // and sends one verify request. Buying RemoveAds then sets DontShowADEveryAgain.
                StoreStandIn.Paid = true;
                game.Do("tap Coins240", "wait 1");
                Assert.Equal(490, Coins(game.Screen));
                Assert.Equal(1, GameData.Instance.IAPCount);
                Assert.Equal(1, verify.Requests);
                Assert.False(AdController.Instance.DontShowADEveryAgain);
                game.Do("tap Shop", "tap RemoveAds");
                Assert.True(AdController.Instance.DontShowADEveryAgain);
            }
        }
    }
}
