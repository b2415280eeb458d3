/*
 * Drives the main menu (scene 0) and two quiz scenes (2 and 3) through Play, each run fresh with
 * seed 1. The quiz tests find a right and a wrong answer button by matching the printed buttons
 * rather than using fixed names, then check what each tap prints.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class MenuAndQuizTests
    {
        [Fact]
        public void NewGameLoadsTheIslandWithAxeAndPick()
        {
            var play = new Play(0);
            play.Run("tap NewGame");
            Assert.Contains("Canvas (disabled)", play.Run("show Menu"));
            // NewGame hides the menu and shows a loading bar already past 0.1; two seconds later
            // the island has loaded.
            Assert.Contains("Canvas enabled", play.Run("show Loading"));
            Assert.Matches(@"LoadBar .*fill 0\.[1-9]", play.Run("show Loading/LoadBar"));
            play.Run("wait 2");
            Assert.Contains("Item=[axe x 1, pick x 1, -", play.Run("show Inventory"));
            Assert.Equal("100", play.Read("HP", "\"HP: (\\d+)\""));
            Assert.Equal("99", play.Read("Food", "\"Food: (\\d+)\""));
            Assert.Equal("0", play.Read("Arm", "\"Arm: (\\d+)\""));
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            var play = new Play(0);
            play.Run("tap Exit");
            Assert.True(play.Game.Done);
        }

        [Fact]
        public void MoreAppsAndReviewOpenTheStore()
        {
            var output = new Play(0).Run("tap MoreApps", "tap Review");
            Assert.Contains("OpenURL market://search?q=pub:Rentatro", output);
            Assert.Contains("OpenURL market://details?id=com.rentatro.survival", output);
        }

        [Fact]
        public void TheMenuShowsAVideoAdAfterAMoment()
        {
            var play = new Play(0);
            // The menu's video ad arrives between 1.7 and 1.9 seconds.
            Assert.DoesNotContain("Ad: video", play.Run("wait 1.7"));
            Assert.Contains("Ad: video", play.Run("wait 0.2"));
        }

        [Fact]
        public void CarQuizJudgesTheRightAndAWrongAnswer()
        {
            var play = new Play(2);
            var quiz = play.Run("show CarQuiz");
            Assert.Matches(@"Car .*Image car_(\d|[1-9]\d|100) ", quiz);
            foreach (var answer in new[] { "Lada", "Volga", "Toyota", "Opel" }) Assert.Contains($"Text \"{answer}\"", quiz);
            // The right button is the one with btnId=2; any of 0, 1 or 3 gives a wrong one.
            var right = Regex.Match(quiz, @"CarQuiz/(Answer\d) .*btnId=2 ").Groups[1].Value;
            var wrong = Regex.Match(quiz, @"CarQuiz/(Answer\d) .*btnId=[013] ").Groups[1].Value;
            Assert.Contains("TiVigralHuy", play.Run("tap " + right));
            Assert.Contains("TiProigralHuy", play.Run("tap " + wrong));
            var file = Path.Combine(AppContext.BaseDirectory, "Quest.xml");
            var given = File.ReadAllText(file);
            // Turning every self-closing element into one closed by </Question> checks that the
            // quiz still loads its answers; finally writes the file back so later tests read it
            // unchanged.
            File.WriteAllText(file, given.Replace(" />", "></Question>"));
            try { Assert.Contains("Text \"Volga\"", new Play(2).Run("show CarQuiz")); }
            finally { File.WriteAllText(file, given); }
        }

        [Fact]
        public void NumbersQuizCountsRightAndWrongAnswers()
        {
            var play = new Play(3);
            string Button(bool right)
            {
                var quiz = play.Run("show NumbersQuiz");
                // The digit in brackets after the question number names the right answer; the
                // right button's text holds that digit and a wrong one's holds any other.
                var k = Regex.Match(quiz, @"Вопрос \d+ \((\d)\)").Groups[1].Value;
                return Regex.Match(quiz, @"(Answer\d)/Text .*""Ответ " + (right ? k : $"[^{k}]")).Groups[1].Value;
            }
            play.Run("tap " + Button(true));
            Assert.Contains("NumbersQuiz/Win ", play.Run("show NumbersQuiz"));
            play.Run("tap Next");
            Assert.Equal("Правильных 1 | Не правильных 0", play.Read("Counts", "\"(.*)\""));
            play.Run("tap " + Button(false));
            Assert.Contains("NumbersQuiz/Lose ", play.Run("show NumbersQuiz"));
            play.Run("tap Next");
            // Next clears the lose panel, and the counter line tallies right and wrong answers.
            Assert.DoesNotContain("NumbersQuiz/Lose ", play.Run("show NumbersQuiz"));
            Assert.Equal("Правильных 1 | Не правильных 1", play.Read("Counts", "\"(.*)\""));
        }
    }
}
