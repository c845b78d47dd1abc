/*
 * End-to-end tests drive the app on a simulated device with text commands such as tap, tab, type,
 * seek, item, menu, nav and back. After each command they read a text rendering of the screen,
 * plus the device's event log (toasts, opened links, shares, ads) and its crash list. The JobTest
 * base appends a known draw to the server's year file before each test and restores the file
 * afterwards, so every test sees the same latest draw. Expected winnings are worked out from the
 * A2 to A5 amounts. Tests that stop the server or block storage undo that in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using device;
using Xunit;

namespace tests
{
    /// <summary>
    /// Each test starts from MainActivity on the device as a user would. The server's latest draw
    /// is the record below, appended to its 2021.txt for each test.
    /// </summary>
    public abstract class JobTest : IDisposable
    {
        /// <summary>
        /// Date is the text data_sella shows on the main screen and the data element of the offline
        /// copy stores. It also opens the Draw record, so both stay in step when it changes.
        /// </summary>
        protected const string Date = "31 dicembre 2021";
        /// <summary>
        /// The five numbers of Draw, in draw order. The system tests expect a cell to carry [bg]
        /// exactly when its number is one of these.
        /// </summary>
        protected static readonly int[] Drawn = { 3, 9, 17, 22, 40 };
        /// <summary>
        /// A record is the date, the five numbers joined by commas, then four winners|amount pairs
        /// for 2, 3, 4 and 5 points, all joined by ';' with comma decimals. Records in a year file
        /// are separated by '@'.
        /// </summary>
        protected const string Draw = Date + ";3,9,17,22,40;1000|5,00;100|25,50;10|350,00;1|200000,00";
        /// <summary>
        /// The per-level amounts of Draw as decimals. A combination with three hits pays 3 pairs
        /// and 1 triple: 3 * 5 + 25.5 = 40.50.
        /// </summary>
        protected const decimal A2 = 5m, A3 = 25.5m, A4 = 350m, A5 = 200000m;

        /// <summary>Archive year 2018 for the tests on the archive: 1,2,3,4,5 scores 5, 2 and 3 points.</summary>
        protected const string Archive2018 =
            "5 gennaio 2018;1,2,3,4,5;9|5,00;9|20,00;9|300,00;1|200000,00" +
            "@12 gennaio 2018;1,2,10,11,12;9|6,00;9|21,00;9|310,00;0|210000,00" +
            "@3 febbraio 2018;1,2,3,20,21;9|7,00;9|22,00;9|320,00;0|220000,00";

        /// <summary>
        /// Path of the server's year file, which every test extends and restores.
        /// </summary>
        readonly string year = Path.Combine(Phone.ServerFolder, "2021.txt");
        /// <summary>
        /// Text of the year file before the test, kept so Dispose can write it back.
        /// </summary>
        readonly string original;

        /// <summary>
        /// xUnit builds a new instance for each test, so the append and the restore run once per
        /// test. Draw is then always the last record of the file, which is the latest draw the app
        /// reads.
        /// </summary>
        protected JobTest()
        {
            original = File.ReadAllText(year);
            File.WriteAllText(year, original + "@" + Draw);
        }

        /// <summary>
        /// Writing back the saved text removes Draw and anything a test appended after it, such as
        /// the short record in OfflineStartUsesTheSavedDraw.
        /// </summary>
        public void Dispose() => File.WriteAllText(year, original);

        /// <summary>Runs the commands in order and returns the last screen.</summary>
        protected static string Do(Device d, params string[] commands)
        {
            // Reading the screen first means a call with no commands returns the current screen.
            string screen = d.Screen();
            // Only the screen after the last command is kept. A test that needs an intermediate
            // screen must call Run itself.
            foreach (string c in commands) screen = d.Run(c);
            return screen;
        }

        /// <summary>Starts the app again on the same phone (no cleaning), allowing the permissions if asked.</summary>
        protected static Device Restart()
        {
            // The new device starts on whatever folders earlier steps left, which the offline and
            // storage tests prepare before calling this.
            var d = new Device();
            d.Start();
            // The prompt is answered only when it is shown. Otherwise the device is returned on
            // the screen it opened on.
            if (d.Screen().Contains("== permission request")) d.Run("allow");
            return d;
        }

        /// <summary>From the main screen: a new 12-number system with these numbers picked.</summary>
        protected static string NewSystem(Device d, params int[] numbers) =>
            Do(d, new[] { "tab 1", "tap lista_sistemi_12" }.Concat(numbers.Select(n => "tap num" + n)).ToArray());

        /// <summary>
        /// Builds the text of one TextView line. View("d2", "x") gives d2 TextView "x", which the
        /// tests find with Contains anywhere in the screen.
        /// </summary>
        protected static string View(string id, string text) => $"{id} TextView \"{text}\"";

        /// <summary>
        /// The "0.00" format has no group separator, so 25.5 gives "25,50" and 200000 gives
        /// "200000,00", as the screens show them.
        /// </summary>
        protected static string Euro(decimal amount) => amount.ToString("0.00", new CultureInfo("it-IT"));

        /// <summary>The numbers of the cells with this id prefix that are marked [bg].</summary>
        protected static int[] Marked(string screen, string prefix) =>
            Regex.Matches(screen, "^\\s*" + prefix + "\\d+ TextView \"(\\d+)\" \\[bg\\]", RegexOptions.Multiline)
                .Select(m => int.Parse(m.Groups[1].Value)).ToArray();

        /// <summary>
        /// Crashes are collected over the whole run, so one check at the end catches a crash from
        /// any step.
        /// </summary>
        protected static void NoCrash(Device d) => Assert.Empty(d.Crashes);
    }

    public class StartJobTests : JobTest
    {
        [Fact]
        public void StartUpCopiesTheArchiveDownloadsTheYearAndShowsTheServersDraw()
        {
            using var d = Phone.Open();
            string screen = d.Screen();
            Assert.StartsWith("== Activity_principale", screen);
            Assert.Contains(View("data_sella", Date), screen);
            Assert.True(Directory.Exists(Phone.Systems) && Directory.Exists(Phone.Tickets));
            // Years 2014 to 2020 must equal the bundled asset files exactly. The current year
            // comes from the server, so it ends with the record the constructor appended.
            for (int y = 2014; y <= 2020; y++)
                Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", y + ".txt")),
                    File.ReadAllText(Path.Combine(Phone.Archive, y + ".txt")));
            Assert.EndsWith("@" + Draw,
                File.ReadAllText(Path.Combine(Phone.Archive, "2021.txt")));
            // The offline file holds the XmlSerializer form of struttura_vincicasa, the same form
            // OfflineStartUsesTheSavedDraw writes. Its data element shows that start-up saved the
            // server's draw.
            Assert.Contains("<data>" + Date + "</data>", File.ReadAllText(Phone.Offline));
            NoCrash(d);
        }

        [Fact]
        public void RefusedPermissionShowsItsMessage()
        {
            // With allow: false the permission request stays on screen for the test to answer.
            using var d = Phone.Open(allow: false);
            Assert.Contains("== permission request: READ_EXTERNAL_STORAGE, WRITE_EXTERNAL_STORAGE", d.Screen());
            string screen = d.Run("deny");
            Assert.StartsWith("== MainActivity", screen);
            Assert.Contains(View("testo_caricamento", "Senza le autorizzazioni non posso avviare l' app, reavvia l' app"), screen);
            // Refusing stops start-up before the archive folder is made.
            Assert.False(Directory.Exists(Phone.Archive));
            NoCrash(d);
        }

        [Fact]
        public void StorageWithNoRoomForTheFoldersStopsWithItsMessage()
        {
            Phone.Clean();
            File.WriteAllText(Phone.Storage, "");   // a file where the storage folder should be
            try
            {
                using var d = Restart();
                string screen = d.Screen();
                Assert.StartsWith("== MainActivity", screen);
                // Folder creation fails on the blocking file. Start-up then stops on MainActivity
                // with this message instead of reaching the main screen.
                Assert.Contains(View("testo_caricamento", "Archivio non aggiornato riavvia l' app"), screen);
                NoCrash(d);
            }
            finally { File.Delete(Phone.Storage); }
        }

        /// <summary>
        /// With false the server is stopped. With true it answers, but its latest record has only a
        /// date and three numbers. Both cases must fall back to the saved copy.
        /// </summary>
        [Theory]
        [InlineData(false)]   // server unreachable
        [InlineData(true)]    // server sends a draw with fewer fields
        public void OfflineStartUsesTheSavedDraw(bool shortDraw)
        {
            Phone.Clean();
            // The copy an earlier run saved: another draw than the server's.
            var saved = new casa_sistemi_free.struttura_vincicasa
            {
                data = "2 gennaio 2021", num1 = "5", num2 = "6", num3 = "7", num4 = "8", num5 = "39",
                vin2 = "10", val2 = "4,00", vin3 = "11", val3 = "12,00", vin4 = "12", val4 = "100,00", vin5 = "13", val5 = "9000,00"
            };
            // The folder of the offline file is created first so that File.Create can write the
            // saved copy before the app starts.
            Directory.CreateDirectory(Path.GetDirectoryName(Phone.Offline));
            using (var f = File.Create(Phone.Offline)) new XmlSerializer(saved.GetType()).Serialize(f, saved);
            // This record comes after the Draw the constructor appended, so the app reads it as
            // the latest. Dispose removes both records.
            if (shortDraw) File.AppendAllText(Path.Combine(Phone.ServerFolder, "2021.txt"), "@" + Date + ";3,9,17");
            else Phone.StopServer();
            try
            {
                using var d = Restart();
                string screen = d.Screen();
                Assert.StartsWith("== Activity_principale", screen);
                // Every shown value comes from the saved copy. For example, vincite_5 joins vin5
                // "13" and val5 "9000,00" exactly as they were stored.
                Assert.Contains(View("data_sella", "2 gennaio 2021"), screen);
                Assert.Contains(View("num5_sella", "39"), screen);
                Assert.Contains(View("vincite_5", "5 Punti: vincitori: 13 vinti: 9000,00 Euro"), screen);
                NoCrash(d);
            }
            finally { if (!shortDraw) Phone.StartServer(); }
        }

        [Fact]
        public void OfflineStartWithNoSavedDrawShowsTheError()
        {
            // With no saved copy and no server there is no draw to show, so start-up stops on
            // MainActivity with the error.
            Phone.Clean();
            Phone.StopServer();
            try
            {
                using var d = Restart();
                string screen = d.Screen();
                Assert.StartsWith("== MainActivity", screen);
                Assert.Contains(View("testo_caricamento", "Errore riavvia l app"), screen);
                NoCrash(d);
            }
            finally { Phone.StartServer(); }
        }
    }

    public class HomeJobTests : JobTest
    {
        [Fact]
        public void HomeShowsTheLatestDrawTheVersionAndOpensTheSocialLinks()
        {
            using var d = Phone.Open();
            string screen = d.Screen();
            // The tab line lists the tabs, with the selected one in brackets.
            Assert.Contains("tabs TabLayout [Home] Sistemi", screen);
            Assert.Contains(View("data_sella", Date), screen);
            // Each num cell holds one drawn number in draw order, so num3_sella shows "17".
            for (int i = 0; i < 5; i++) Assert.Contains(View($"num{i + 1}_sella", Drawn[i].ToString()), screen);
            // Each level line joins the winners and the amount of Draw as given. For 2 points that
            // is 1000 winners and "5,00".
            Assert.Contains(View("vincite_2", "2 Punti: vincitori: 1000 vinti: 5,00 Euro"), screen);
            Assert.Contains(View("vincite_3", "3 Punti: vincitori: 100 vinti: 25,50 Euro"), screen);
            Assert.Contains(View("vincite_4", "4 Punti: vincitori: 10 vinti: 350,00 Euro"), screen);
            Assert.Contains(View("vincite_5", "5 Punti: vincitori: 1 vinti: 200000,00 Euro"), screen);
            Assert.Contains(View("versione_corrente", "1.0"), screen);
            // Each link button adds an [open] event. The assertion below keeps only those events
            // and checks the four links in tap order.
            Do(d, "tap casa_sistemi_facebook", "tap casa_sistemi_gruppo_facebook", "tap casa_sistemi_telegram", "tap casa_sistemi_sito");
            Assert.Equal(new[] {
                "[open] https://www.facebook.com/example.page/", "[open] https://www.facebook.com/groups/example.group/",
                "[open] https://t.me/example_channel", "[open] https://www.app-maker.example" },
                d.Events.Where(e => e.StartsWith("[open]")));
            NoCrash(d);
        }

        [Fact]
        public void GeneratorUnlocksAfterTheAdAndGivesFiveDifferentNumbersForATicket()
        {
            using var d = Phone.Open();
            // Before any numbers are generated, this button only gives a toast.
            d.Run("tap imageButton1");
            Assert.Contains("[toast] Genera i numeri", d.Events);
            // An ad that fails to load leaves the generator locked, and the next tap asks again.
            Environment.SetEnvironmentVariable("AD_NO_FILL", "1");
            // Confirming with "ok" tries to load the ad. The variable is cleared in finally so
            // that later steps and tests get ads again.
            try { Do(d, "tap button_genera", "ok"); }
            finally { Environment.SetEnvironmentVariable("AD_NO_FILL", null); }
            // No [ad] event means no ad was shown, so the generator stays locked.
            Assert.DoesNotContain(d.Events, e => e.StartsWith("[ad]"));
            // While the generator is locked, each tap shows the prompt again.
            string screen = d.Run("tap button_genera");
            Assert.Contains("== dialog \"\": Visualizzando un breve video sbloccherai questa opzione vuoi proseguire ?", screen);
            d.Run("ok");
            Assert.Contains("[ad] video ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY", d.Events);
            // Once the ad has been shown the button generates numbers. The screen after the wait
            // holds them in textView1 to textView5.
            screen = Do(d, "tap button_genera", "wait 9");
            int[] numbers = Regex.Matches(screen, "^\\s*textView[1-5] TextView \"(\\d+)\"", RegexOptions.Multiline)
                .Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            // The five values must be distinct and within 1 to 40, the range of the number cells.
            Assert.Equal(5, numbers.Distinct().Count());
            Assert.All(numbers, n => Assert.InRange(n, 1, 40));
            screen = d.Run("tap imageButton1");
            Assert.StartsWith("== Activity_schedina", screen);
            // vis_num joins the numbers in generated order with " - ". Marked reads the cells in
            // id order, which is why the comparison sorts.
            Assert.Contains(View("vis_num", string.Join(" - ", numbers)), screen);
            Assert.Equal(numbers.OrderBy(n => n), Marked(screen, "textView"));
            NoCrash(d);
        }
    }

    public class SystemJobTests : JobTest
    {
        [Fact]
        public void TwelveSixteenAndEighteenOpenASystemButTheProOnesStayLocked()
        {
            using var d = Phone.Open();
            // Sizes 24 and 28 leave the main screen in place, and the last event is the
            // locked-system toast.
            foreach (string pro in new[] { "24", "28" })
            {
                Assert.StartsWith("== Activity_principale", Do(d, "tab 1", $"tap lista_sistemi_{pro}"));
                Assert.Equal("[toast] Passa alla versione PRO pre usare questo sistema", d.Events.Last());
            }
            // The second value is the seekbar maximum for each size. Seek position p builds p + 1
            // combinations, as seek 3 showing 4 and building four rows proves below.
            foreach (var (size, max) in new[] { (12, 7), (16, 12), (18, 19) })
            {
                string screen = Do(d, "tab 1", $"tap lista_sistemi_{size}");
                Assert.StartsWith("== Activity_sistemi", screen);
                Assert.Contains($"seekBar2 SeekBar [0/{max}]", screen);
                // A new system opens with no number marked.
                Assert.Empty(Marked(screen, "num"));
                Assert.StartsWith("== Activity_principale", d.Run("back"));
            }
            NoCrash(d);
        }

        [Fact]
        public void BuiltSystemListsItsCombinationsWithTheDrawsNumbersMarked()
        {
            using var d = Phone.Open();
            // Eleven numbers, one short of the twelve this system needs, so building is refused.
            NewSystem(d, 1, 2, 3, 4, 5, 6, 7, 8, 9, 17, 22);
            d.Run("tap button_elabora");
            Assert.Equal("[toast] Mancano 1 numeri per questo sistema", d.Events.Last());
            // The twelfth number is accepted. A thirteenth, num10, is refused and left unmarked.
            d.Run("tap num40");
            string screen = d.Run("tap num10");
            Assert.Equal("[toast] Puoi scegliere al massimo 12 numeri per questo sistema", d.Events.Last());
            // Marked returns cells in id order, so the picked numbers come back ascending.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 17, 22, 40 }, Marked(screen, "num"));
            // Seek position 3 shows 4 in textView28, the number of combinations to build.
            Assert.Contains(View("textView28", "4"), d.Run("seek seekBar2 3"));
            d.Run("tap button_elabora");
            Assert.Equal("[toast] Combinazioni aggiornate", d.Events.Last());

            screen = d.Run("tab 1");
            // A row is its index in brackets, then "Schedina N" with an optional " - amount Euro"
            // when it wins, then its five cells, each possibly followed by [bg].
            var rows = Regex.Matches(screen, "^\\s*\\[(\\d+)\\] \"Schedina (\\d+)(?: - ([\\d,]+) Euro)?\"(.*)$", RegexOptions.Multiline);
            Assert.Equal(4, rows.Count);
            int marks = 0;
            foreach (Match row in rows)
            {
                // Rows are numbered from 1 while their indexes start at 0.
                Assert.Equal(int.Parse(row.Groups[1].Value) + 1, int.Parse(row.Groups[2].Value));
                var cells = Regex.Matches(row.Groups[4].Value, "\"(\\d+)\"( \\[bg\\])?");
                Assert.Equal(5, cells.Count);
                // A cell carries [bg] exactly when its number is one of Drawn.
                foreach (Match c in cells)
                    Assert.Equal(Drawn.Contains(int.Parse(c.Groups[1].Value)), c.Groups[2].Success);
                int k = cells.Count(c => c.Groups[2].Success);
                marks += k;
                // k hits win on every group they form: k = 2 is 1 pair; k = 3 is 3 pairs and 1
                // triple; k = 4 is 6, 4, 1; k = 5 is 10, 10, 5, 1. For k = 4 that is 30 + 102 +
                // 350 = 482. Fewer than 2 hits win nothing.
                decimal won = k switch { 2 => A2, 3 => 3 * A2 + A3, 4 => 6 * A2 + 4 * A3 + A4, 5 => 10 * A2 + 10 * A3 + 5 * A4 + A5, _ => 0 };
                // A row that wins nothing shows no amount, so group 3 is empty.
                Assert.Equal(won == 0 ? "" : Euro(won), row.Groups[3].Value);
            }
            // Without this check, a build with no hits would pass the loop's checks while testing
            // no winning row.
            Assert.True(marks > 0);

            // Tapping Casu on tab 0 leaves twelve numbers marked.
            screen = Do(d, "tab 0", "tap Casu");
            Assert.Equal(12, Marked(screen, "num").Length);
            NoCrash(d);
        }

        [Fact]
        public void SystemIsSavedAndTestedOnTheArchiveByYearMonthAndDay()
        {
            using var d = Phone.Open();
            // Replaces 2018 with three known draws so the totals below can be worked out by hand.
            File.WriteAllText(Path.Combine(Phone.Archive, "2018.txt"), Archive2018);
            // With the seekbar untouched a single combination, 1,2,3,4,5, is built, as the saved
            // file below shows.
            NewSystem(d, 1, 2, 3, 4, 5, 30, 31, 32, 33, 34, 35, 36);
            d.Run("tab 2");
            // Saving before the system is built is refused.
            d.Run("tap salva_siste");
            Assert.Equal("[toast] Nessuna combinazione da salvare: elabora prima il sistema", d.Events.Last());
            Do(d, "tab 0", "tap button_elabora", "tab 2", "tap salva_siste");
            Assert.Equal("[toast] Inserisci il nome del sistema", d.Events.Last());
            // The dot makes the name invalid; SaveNameRuleTests lists each refused character.
            Do(d, "type nome_salva prova.1", "tap salva_siste");
            Assert.Equal("[toast] Il nome salvataggio contiene caratteri speciali", d.Events.Last());
            string screen = Do(d, "type nome_salva prova", "tap salva_siste");
            Assert.Equal("[toast] Salvataggio completato", d.Events.Last());
            Assert.Contains(View("nome_salvataggio_", "prova"), screen);
            string file = Path.Combine(Phone.Systems, "prova.s");
            // The parts, joined by '@', are: key, file version, system text, the numbers joined by
            // ';', and the combinations with ',' inside and ';' between.
            Assert.Equal("Casa Sistemi free@1@Sistema 12 numeri@1;2;3;4;5;30;31;32;33;34;35;36@1,2,3,4,5", File.ReadAllText(file));
            // Saving again under the same name overwrites the file and reports an update.
            d.Run("tap salva_siste");
            Assert.Equal("[toast] Sistema aggiornato", d.Events.Last());

            screen = d.Run("tap esegui_test");
            // By year, the combination hits 5, 2 and 3 numbers in the three draws. Pairs are 10 +
            // 1 + 3 = 14, paying 50 + 6 + 21 = 77. Triples are 10 + 1 = 11, paying 200 + 22 = 222.
            Assert.Contains(View("d2", $"Tot.: 14 Vin.: {Euro(77)} Euro"), screen);
            Assert.Contains(View("d3", $"Tot.: 11 Vin.: {Euro(222)} Euro"), screen);
            Assert.Contains(View("d4", $"Tot.: 5 Vin.: {Euro(1500)} Euro"), screen);
            Assert.Contains(View("d5", $"Tot.: 1 Vin.: {Euro(200000)} Euro"), screen);
            // These totals fit only the two January draws: pairs 10 + 1 = 11 for 50 + 6 = 56, and
            // triples 10 for 200.
            screen = Do(d, "tap radio_anno_me", "tap esegui_test");
            Assert.Contains(View("d2", $"Tot.: 11 Vin.: {Euro(56)} Euro"), screen);
            Assert.Contains(View("d3", $"Tot.: 10 Vin.: {Euro(200)} Euro"), screen);
            Assert.Contains(View("d4", $"Tot.: 5 Vin.: {Euro(1500)} Euro"), screen);
            // Item 1 picks the second day listed. That day's draw holds only 1 and 2 of the
            // combination: one pair paying 6 and no triples.
            screen = Do(d, "tap radio_anno_me_gio", "item spin_giorno 1", "tap esegui_test");
            Assert.Contains("spin_giorno Spinner [12]", screen);
            Assert.Contains(View("d2", $"Tot.: 1 Vin.: {Euro(6)} Euro"), screen);
            Assert.Contains(View("d3", $"Tot.: 0 Vin.: {Euro(0)} Euro"), screen);
            NoCrash(d);
        }

        [Fact]
        public void SavedSystemIsListedOpenedShownWithItsWinningsAndDeleted()
        {
            // The combination 1,2,3,9,17 hits 3, 9 and 17 of Draw, so this system wins.
            using var d = Phone.Open();
            NewSystem(d, 1, 2, 3, 9, 17, 30, 31, 32, 33, 34, 35, 36);
            Do(d, "tap button_elabora", "tab 2", "type nome_salva prova", "tap salva_siste", "back");
            // A file with the system extension but no valid layout, to see how the list treats it.
            File.WriteAllText(Path.Combine(Phone.Systems, "rotto.s"), "rotto");
            string screen = Do(d, "tab 1", "tap button_carica_sistema");
            Assert.StartsWith("== Activity_carica_sistemi", screen);
            // A valid row shows name, system text, combination count and win state. The broken
            // file shows only its name.
            Assert.Contains("[0] img_sistema \"prova\" \"Sistema 12 numeri\" \"Combinazioni: 1\" \"Hai Vinto\"", screen);
            Assert.Contains("[1] img_sistema \"rotto\"", screen);

            // Choosing a row opens a dialog titled with its name. "ok" tries to open the file.
            Assert.Contains("== dialog \"rotto\"", d.Run("item lista_sistemi_salvati 1"));
            d.Run("ok");
            Assert.Equal("[toast] Il file è danneggiato", d.Events.Last());
            // "cancel" on the same dialog deletes the file and drops it from the list.
            Do(d, "item lista_sistemi_salvati 1", "cancel");
            Assert.False(File.Exists(Path.Combine(Phone.Systems, "rotto.s")));
            Assert.DoesNotContain("rotto", d.Screen());

            // "neutral" opens the winnings dialog instead of the system.
            screen = Do(d, "item lista_sistemi_salvati 0", "neutral");
            Assert.Contains("== dialog Fragment_dialog_vincite", screen);
            // Three hits are 3 pairs and 1 triple with no fours: 3 * 5 = 15,00 and 25,50.
            Assert.Contains(View("textdue", $"Tot.: 3 Vin.: {Euro(3 * A2)} Euro"), screen);
            Assert.Contains(View("textdue2", $"Tot.: 1 Vin.: {Euro(A3)} Euro"), screen);
            Assert.Contains(View("textdue3", $"Tot.: 0 Vin.: {Euro(0)} Euro"), screen);

            // "ok" loads the system into Activity_sistemi with its twelve numbers marked.
            screen = Do(d, "back", "item lista_sistemi_salvati 0", "ok");
            Assert.StartsWith("== Activity_sistemi", screen);
            Assert.Equal(new[] { 1, 2, 3, 9, 17, 30, 31, 32, 33, 34, 35, 36 }, Marked(screen, "num"));
            // The single combination marks 3, 9 and 17 and wins 3 * 5 + 25.5 = 40,50.
            Assert.Contains($"[0] \"Schedina 1 - {Euro(3 * A2 + A3)} Euro\" \"1\" \"2\" \"3\" [bg] \"9\" [bg] \"17\" [bg]", d.Run("tab 1"));
            NoCrash(d);
        }
    }

    public class TicketJobTests : JobTest
    {
        [Fact]
        public void DrawersNewTicketTakesUpToTwentyNumbers()
        {
            using var d = Phone.Open();
            // The drawer lists the testa_scheda item.
            Assert.Contains("[menu] testa_scheda \"Schedina\"", d.Run("menu"));
            string screen = d.Run("nav testa_scheda");
            Assert.StartsWith("== Activity_schedina", screen);
            Assert.Contains("tabs TabLayout [Numeri] Operazioni Salvataggi", screen);
            // An empty vis_num renders with no quoted text, so its line ends right after TextView.
            Assert.Contains("vis_num TextView\n", screen);
            Assert.Empty(Marked(screen, "textView"));
            // Taps textView40 down to textView20, 21 taps in all. The last tap would be the 21st
            // number and is refused.
            screen = Do(d, Enumerable.Range(1, 21).Select(n => "tap textView" + (41 - n)).ToArray());
            Assert.Equal("[toast] Puoi scegliere al massimo 20 numeri", d.Events.Last());
            // Marked reads the cells ascending: 21 to 40 are marked and 20 is not.
            Assert.Equal(Enumerable.Range(21, 20), Marked(screen, "textView"));
            // Tapping a marked cell unmarks it, leaving 19.
            screen = d.Run("tap textView25");
            Assert.Equal(19, Marked(screen, "textView").Length);
            // vis_num keeps tap order, 40 down to 21, without the removed 25.
            Assert.Contains(View("vis_num", string.Join(" - ", Enumerable.Range(21, 20).Reverse().Where(n => n != 25))), screen);
            NoCrash(d);
        }

        [Fact]
        public void TicketIsSavedAndTestedOnTheArchiveByMonthAndYear()
        {
            using var d = Phone.Open();
            // The same three 2018 draws as the system test, so the same totals apply.
            File.WriteAllText(Path.Combine(Phone.Archive, "2018.txt"), Archive2018);
            // Only four numbers, so saving is refused.
            Do(d, "menu", "nav testa_scheda", "tap textView1", "tap textView2", "tap textView3", "tap textView4");
            Do(d, "tab 1", "type edit_salva mia", "tap but_salva");
            Assert.Equal("[toast] La schedina deve contenere 5 numeri", d.Events.Last());
            // "type edit_salva" with no text clears the name field.
            Do(d, "tab 0", "tap textView5", "tab 1", "type edit_salva", "tap but_salva");
            Assert.Equal("[toast] Inserisci il nome della schedina", d.Events.Last());
            // A name with '/' fails at save time, and no saved name is shown.
            string screen = Do(d, "type edit_salva 12/05", "tap but_salva");
            Assert.Equal("[toast] Errore durante il salvataggio", d.Events.Last());
            Assert.Contains("nome_salvataggio TextView\n", screen);
            screen = Do(d, "type edit_salva mia", "tap but_salva");
            Assert.Equal("[toast] Salvataggio completato", d.Events.Last());
            Assert.Contains(View("nome_salvataggio", "mia"), screen);
            // The ticket layout is key, version and numbers joined by ';', with the parts joined
            // by '@'.
            Assert.Equal("Casa Sistemi free@1@1;2;3;4;5", File.ReadAllText(Path.Combine(Phone.Tickets, "mia.sc")));
            // A second save under the same name is refused here. A ticket opened from its file is
            // updated instead, as SavedTicketIsListed shows.
            d.Run("tap but_salva");
            Assert.Equal("[toast] Esiste già una schedina con questo nome", d.Events.Last());

            // This screen shows amounts without decimals ("56", not "56,00"), so the expected
            // texts are literals instead of Euro.
            screen = Do(d, "tap rad_an_me", "tap esegui_test");
            // By month, the two January draws give pairs 10 + 1 for 50 + 6 = 56 and triples 10 for
            // 200.
            Assert.Contains(View("d2", "Tot.: 11 Vin.: 56 Euro"), screen);
            Assert.Contains(View("d3", "Tot.: 10 Vin.: 200 Euro"), screen);
            Assert.Contains(View("d4", "Tot.: 5 Vin.: 1500 Euro"), screen);
            Assert.Contains(View("d5", "Tot.: 1 Vin.: 200000 Euro"), screen);
            screen = Do(d, "tap rad_an", "tap esegui_test");
            Assert.Contains(View("d2", "Tot.: 14 Vin.: 77 Euro"), screen);
            Assert.Contains(View("d3", "Tot.: 11 Vin.: 222 Euro"), screen);
            Assert.Contains(View("d4", "Tot.: 5 Vin.: 1500 Euro"), screen);
            NoCrash(d);
        }

        [Fact]
        public void SavedTicketIsListedOnItsPageOpenedShownWithItsWinningsAndDeleted()
        {
            using var d = Phone.Open();
            // The ten losing tickets share no number with Draw. Together with the winner they make
            // eleven files.
            for (int i = 0; i < 10; i++)
                File.WriteAllText(Path.Combine(Phone.Tickets, $"persa{i}.sc"), "Casa Sistemi free@1@30;31;32;33;34");
            File.WriteAllText(Path.Combine(Phone.Tickets, "vinta.sc"), "Casa Sistemi free@1@3;9;17;1;2");
            string page1 = Do(d, "menu", "nav testa_scheda", "tab 2");
            // Eleven files at ten cards per page make two pages.
            Assert.Contains(View("textView_salvataggi_di", "1 di 2"), page1);
            Assert.Equal(10, Regex.Matches(page1, "cardView_schedina\\d+ CardView").Count);
            string page2 = d.Run("tap imageButton_avanti");
            Assert.Contains(View("textView_salvataggi_di", "2 di 2"), page2);
            Assert.Single(Regex.Matches(page2, "cardView_schedina\\d+ CardView"));
            // Across both pages only vinta wins, because it holds 3, 9 and 17.
            Assert.Single(Regex.Matches(page1 + page2, "\"Hai Vinto\""));
            Assert.Equal(10, Regex.Matches(page1 + page2, "\"Non hai Vinto\"").Count);
            // Which page holds vinta depends on the list order, so the test uses page 2 if it is
            // there and otherwise goes back.
            string screen = page2.Contains("\"vinta\"") ? page2 : d.Run("tap imageButton_indietro");
            // n is the card index of vinta, used to reach its buttons.
            string n = Regex.Match(screen, "textView_nomefile(\\d+) TextView \"vinta\"").Groups[1].Value;
            Assert.Contains(View("textView_vinc" + n, "Hai Vinto"), screen);

            d.Run("tap imageButton_avvia" + n);
            Assert.Equal("[toast] Schedina caricata", d.Events.Last());
            screen = d.Run("tab 0");
            // vis_num keeps the file's order, while Marked returns the cells ascending.
            Assert.Contains(View("vis_num", "3 - 9 - 17 - 1 - 2"), screen);
            Assert.Equal(new[] { 1, 2, 3, 9, 17 }, Marked(screen, "textView"));
            // A loaded ticket keeps its name, and saving it updates the file.
            screen = Do(d, "tab 1", "tap but_salva");
            Assert.Contains(View("nome_salvataggio", "vinta"), screen);
            Assert.Equal("[toast] Schedina aggiornata", d.Events.Last());

            screen = Do(d, "tab 2", "tap imageButton_vinc" + n);
            // Three hits are 3 pairs and 1 triple: 15,00 and 25,50, and no fours.
            Assert.Contains(View("textdue", $"Tot.: 3 Vin.: {Euro(3 * A2)} Euro"), screen);
            Assert.Contains(View("textdue2", $"Tot.: 1 Vin.: {Euro(A3)} Euro"), screen);
            Assert.Contains(View("textdue4", $"Tot.: 0 Vin.: {Euro(0)} Euro"), screen);
            // Deleting asks for confirmation, and the file stays until "ok".
            screen = Do(d, "back", "tap imageButton_elimina" + n);
            Assert.Contains("== dialog \"Attenzione\": Verrà eliminato definitivamente il file vinta ?", screen);
            Assert.True(File.Exists(Path.Combine(Phone.Tickets, "vinta.sc")));
            screen = d.Run("ok");
            Assert.Equal("[toast] File cancellato con successo", d.Events.Last());
            Assert.False(File.Exists(Path.Combine(Phone.Tickets, "vinta.sc")));
            // The ten files left fit on one page.
            Assert.Contains(View("textView_salvataggi_di", "1 di 1"), screen);
            Assert.DoesNotContain("\"vinta\"", screen);
            NoCrash(d);
        }

        [Fact]
        public void ABrokenTicketFileIsListedBesideTheOthersAndRefusedOnOpening()
        {
            // Only these two tickets are in the tickets folder when the app starts.
            Phone.Clean();
            Directory.CreateDirectory(Phone.Tickets);
            File.WriteAllText(Path.Combine(Phone.Tickets, "rotta.sc"), "rotta");
            File.WriteAllText(Path.Combine(Phone.Tickets, "vinta.sc"), "Casa Sistemi free@1@3;9;17;1;2");
            using var d = Restart();
            string screen = Do(d, "menu", "nav testa_scheda", "tab 2");
            Assert.Contains("\"Hai Vinto\"", screen);
            string n = Regex.Match(screen, "textView_nomefile(\\d+) TextView \"rotta\"").Groups[1].Value;
            // The broken file stays listed and is shown as not winning.
            Assert.Contains(View("textView_vinc" + n, "Non hai Vinto"), screen);
            d.Run("tap imageButton_avvia" + n);
            Assert.Equal("[toast] Il file è danneggiato", d.Events.Last());
            NoCrash(d);
        }
    }

    public class ShareAndNavigationJobTests : JobTest
    {
        [Fact]
        public void SystemAndTicketAreSharedAsText()
        {
            using var d = Phone.Open();
            NewSystem(d, 1, 2, 3, 9, 17, 30, 31, 32, 33, 34, 35, 36);
            // Seek position 1 builds two combinations.
            Do(d, "seek seekBar2 1", "tap button_elabora");
            Assert.Contains("== snackbar \"Condividi il sistema\" [action: Vai]", d.Run("tap fab"));
            Assert.StartsWith("== Activity_sistemi", d.Run("action"));
            // The shared text is the system text, then each combination joined by commas on its
            // own line.
            Assert.Equal("[share] Sistema 12 numeri\n1,2,3,9,17\n30,31,32,33,34", d.Events.Last());
            // On the ticket, 17 is tapped before 3.
            Do(d, "back", "menu", "nav testa_scheda", "tap textView17", "tap textView3", "tap fab");
            Assert.StartsWith("== Activity_schedina", d.Run("action"));
            // A ticket is shared as its numbers in tap order, joined by " - ".
            Assert.Equal("[share] 17 - 3", d.Events.Last());
            NoCrash(d);
        }

        [Fact]
        public void DrawersAndBackMoveBetweenTheScreens()
        {
            using var d = Phone.Open();
            Assert.StartsWith("== Activity_sistemi", Do(d, "tab 1", "tap lista_sistemi_16"));
            string screen = Do(d, "menu", "nav testa_scheda");
            // From Activity_sistemi this command leaves the screen in place and shows no drawer.
            Assert.StartsWith("== Activity_sistemi", screen);
            Assert.DoesNotContain("[menu]", screen);
            Assert.StartsWith("== Activity_principale", d.Run("back"));
            Assert.StartsWith("== Activity_schedina", Do(d, "menu", "nav testa_scheda"));
            // The other drawer items go back to the main screen.
            Assert.StartsWith("== Activity_principale", Do(d, "menu", "nav sistema_head"));
            Assert.StartsWith("== Activity_schedina", Do(d, "menu", "nav testa_scheda"));
            Assert.StartsWith("== Activity_principale", Do(d, "menu", "nav schedina_default"));
            Assert.StartsWith("== Activity_schedina", Do(d, "menu", "nav testa_scheda"));
            Assert.StartsWith("== Activity_principale", d.Run("back"));
            Assert.StartsWith("== Activity_carica_sistemi", Do(d, "tab 1", "tap button_carica_sistema"));
            Assert.StartsWith("== Activity_principale", d.Run("back"));
            // Back on the main screen closes the app.
            Assert.StartsWith("== (the app is closed)", d.Run("back"));
            NoCrash(d);
        }
    }
}
