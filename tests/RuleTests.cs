/*
 * Unit tests call the app's classes directly to pin the rules the jobs rely on. They cover the
 * result codes of loading and saving system and ticket files, archive tests by year, month and
 * day, and winnings checked against MainActivity.VALORI_SERVER. They also cover the combination
 * builder writing MainActivity.SISTEMA_GLOBALE and the check on save names. Test classes that
 * replace one of those statics keep its old value in a field and put it back in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using casa_sistemi_free;
using casa_sistemi_free.sistemi;
using casa_sistemi_free.vincite;
using Xunit;

namespace tests
{
    /// <summary>The rules the jobs rest on, called straight on the app's own classes.</summary>
    static class RuleData
    {
        /// <summary>
        /// The key at the head of every system and ticket file the app writes.
        /// </summary>
        public const string Key = "Casa Sistemi free";

        /// <summary>Three draws of a year of our own: two in January, one in February.</summary>
        public static readonly string[] Year2099 =
        {
            "5 gennaio 2099;1,2,3,4,5;10|5,00;5|20,00;2|300,00;1|200000,00",
            "7 gennaio 2099;6,7,8,9,10;12|6,00;4|25,00;1|400,00;0|150000,00",
            "3 febbraio 2099;1,2,3,11,12;9|4,00;3|15,50;1|250,00;0|100000,00",
        };

        /// <summary>
        /// Records are joined by '@', the separator of the year files.
        /// </summary>
        public static void WriteArchive(string year, params string[] records)
        {
            Directory.CreateDirectory(Phone.Archive);
            File.WriteAllText(Path.Combine(Phone.Archive, year + ".txt"), string.Join("@", records));
        }

        /// <summary>
        /// "".Split(',') yields one empty element, so empty text is mapped to no numbers.
        /// </summary>
        public static string[] Nums(string csv) => csv.Length == 0 ? new string[] { } : csv.Split(',');

        /// <summary>
        /// One array per combination, with the numbers in the order given.
        /// </summary>
        public static List<string[]> Combos(params string[] csv) => csv.Select(Nums).ToList();
    }

    public class SystemFileRuleTests
    {
        /// <summary>
        /// xUnit builds the class once per test, so each test gets its own instance and a fresh
        /// folder.
        /// </summary>
        readonly Class_operazioni op = new Class_operazioni();
        readonly string path;

        public SystemFileRuleTests()
        {
            Phone.Clean();
            Directory.CreateDirectory(Phone.Systems);
            path = Path.Combine(Phone.Systems, "prova.s");
        }

        /// <summary>
        /// Wraps the call so each test passes its system by reference.
        /// </summary>
        int Load(ref sistema s) => op.carica_sistema(path, ref s);

        [Theory]
        [InlineData(null, 1)]                                                                    // no file
        [InlineData("", 3)]                                                                      // empty
        [InlineData("Casa Sistemi free", 4)]                                                     // no version part
        [InlineData("Altra app@1@Sistema 12 numeri@1;2;3;4;5@1,2,3,4,5", 5)]                     // another app's key
        [InlineData("Casa Sistemi pro@1@Sistema 12 numeri@1;2;3;4;5@1,2,3,4,5", 6)]              // the other version's key
        [InlineData("Casa Sistemi free@2@Sistema 12 numeri@1;2;3;4;5@1,2,3,4,5", 7)]             // unknown file version
        [InlineData("Casa Sistemi free@1@Sistema 12 numeri@1;2;3;4;5", 8)]                       // four parts, not five
        [InlineData("Casa Sistemi free@1@Sistema 13 numeri@1;2;3;4;5@1,2,3,4,5", 9)]             // unknown system type
        public void Load_refuses_a_bad_file_with_its_code_and_leaves_a_fresh_system(string content, int code)
        {
            // With null no file is written, which gives code 1.
            if (content != null) File.WriteAllText(path, content);
            // The non-default values reveal whether Load reset the system.
            var s = new sistema { salva = true, percorso = "old", lista_combinazioni = new List<string[]>() };

            Assert.Equal(code, Load(ref s));
            // The caller's system is replaced before any check, so what it held is gone.
            Assert.False(s.salva);
            Assert.Null(s.percorso);
            Assert.Null(s.lista_combinazioni);
        }

        [Fact]
        public void Load_gives_2_when_the_file_cannot_be_read()
        {
            File.WriteAllText(path, RuleData.Key + "@1@Sistema 12 numeri@1;2;3;4;5@1,2,3,4,5");
            var s = new sistema();
            // FileShare.None keeps the file locked while the stream is open, so the loader's read
            // fails and returns 2.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.Equal(2, Load(ref s));
        }

        [Fact]
        public void Load_gives_10_for_a_compatible_version_the_loader_has_no_layout_for()
        {
            File.WriteAllText(path, RuleData.Key + "@2@Sistema 12 numeri@1;2;3;4;5@1,2,3,4,5");
            // Declaring version 2 compatible gets the file past the version check. The loader
            // records the version but has no layout for it, so it returns 10.
            op.retro_compatibilita_versione = new[] { 2 };
            var s = new sistema();

            Assert.Equal(10, Load(ref s));
            Assert.Equal(2, s.versione);
        }

        [Fact]
        public void Save_then_load_gives_the_same_system()
        {
            var saved = new sistema
            {
                numeri = RuleData.Nums("3,17,22,31,40,1,2,4,5,6,7,8"),
                lista_combinazioni = RuleData.Combos("1,2,3,4,5", "6,7,8,17,22", "3,31,40,1,8"),
                tipo_sistema = Class_operazioni.enum_sistemi.sistema12,
                tipo_sistema_testo = "Sistema 12 numeri",
            };

            // 0 means saved, and the system is then flagged as saved with this path.
            Assert.Equal(0, op.salva_sistema(path, ref saved));
            Assert.True(saved.salva);
            Assert.Equal(path, saved.percorso);
            // Numbers and combinations are written in the order given, not sorted.
            Assert.Equal(RuleData.Key + "@1@Sistema 12 numeri@3;17;22;31;40;1;2;4;5;6;7;8@1,2,3,4,5;6,7,8,17,22;3,31,40,1,8",
                File.ReadAllText(path));

            var loaded = new sistema();
            Assert.Equal(0, Load(ref loaded));
            Assert.Equal(saved.numeri, loaded.numeri);
            Assert.Equal(saved.lista_combinazioni, loaded.lista_combinazioni);
            Assert.Equal(Class_operazioni.enum_sistemi.sistema12, loaded.tipo_sistema);
            Assert.Equal("Sistema 12 numeri", loaded.tipo_sistema_testo);
            Assert.Equal(1, loaded.versione);
            Assert.True(loaded.salva);
            Assert.Equal(path, loaded.percorso);
        }

        [Fact]
        public void An_empty_system_is_saved_over_the_old_file_and_loads_with_no_numbers()
        {
            File.WriteAllText(path, "old content");
            var empty = new sistema
            {
                numeri = new string[] { },
                lista_combinazioni = new List<string[]>(),
                tipo_sistema_testo = "Sistema 16 numeri",
            };

            Assert.Equal(0, op.salva_sistema(path, ref empty));
            // With no numbers and no combinations both parts are empty, so the text ends in "@@".
            // The old content is replaced.
            Assert.Equal(RuleData.Key + "@1@Sistema 16 numeri@@", File.ReadAllText(path));

            var loaded = new sistema();
            Assert.Equal(0, Load(ref loaded));
            Assert.Empty(loaded.numeri);
            Assert.Empty(loaded.lista_combinazioni);
            // The type is taken from the text part: "Sistema 16 numeri" gives sistema16.
            Assert.Equal(Class_operazioni.enum_sistemi.sistema16, loaded.tipo_sistema);
        }

        [Fact]
        public void Save_refuses_a_system_with_no_combinations_list_leaving_the_old_file()
        {
            File.WriteAllText(path, "old content");
            // lista_combinazioni is left null.
            var broken = new sistema { numeri = new string[] { }, tipo_sistema_testo = "Sistema 12 numeri" };

            // The call returns 1 without writing, so the old file keeps its content.
            Assert.Equal(1, op.salva_sistema(path, ref broken));
            Assert.False(broken.salva);
            Assert.Equal("old content", File.ReadAllText(path));
        }
    }

    public class TicketFileRuleTests
    {
        readonly Class_operazioni op = new Class_operazioni();
        readonly string path;

        public TicketFileRuleTests()
        {
            Phone.Clean();
            Directory.CreateDirectory(Phone.Tickets);
            path = Path.Combine(Phone.Tickets, "giocata.sc");
        }

        int Load(ref stru_schedina s) => op.carica_schedina(path, ref s);

        /// <summary>
        /// Ticket loads have no codes 5, 6 or 9. The key is not checked, as a later test shows, and
        /// there is no type part.
        /// </summary>
        [Theory]
        [InlineData(null, 1)]                                   // no file
        [InlineData("", 3)]                                     // empty
        [InlineData("3;17;22;31;40", 4)]                        // no version part
        [InlineData("Casa Sistemi free@2@3;17;22;31;40", 7)]    // unknown file version
        [InlineData("Casa Sistemi free@1", 8)]                  // two parts, not three
        public void Load_refuses_a_bad_file_with_its_code(string content, int code)
        {
            if (content != null) File.WriteAllText(path, content);
            // The non-default values reveal whether Load reset the ticket.
            var s = new stru_schedina { salva = true, numeri = new[] { "1" } };

            Assert.Equal(code, Load(ref s));
            Assert.False(s.salva);
            Assert.Null(s.numeri);
        }

        [Fact]
        public void Load_gives_2_when_the_file_cannot_be_read()
        {
            File.WriteAllText(path, RuleData.Key + "@1@3;17");
            var s = new stru_schedina();
            // The exclusive lock makes the read fail, as for systems.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.Equal(2, Load(ref s));
        }

        [Fact]
        public void Load_gives_10_for_a_compatible_version_the_loader_has_no_layout_for()
        {
            File.WriteAllText(path, RuleData.Key + "@3@3;17");
            // Version 3 passes the check but has no layout, so the load returns 10.
            op.retro_compatibilita_schedina = new[] { 3 };
            var s = new stru_schedina();

            Assert.Equal(10, Load(ref s));
        }

        [Fact]
        public void Save_then_load_gives_the_same_ticket()
        {
            var saved = new stru_schedina { numeri = RuleData.Nums("40,3,17,22,31") };

            // The ticket is passed by value, unlike the ref in salva_sistema.
            Assert.Equal(0, op.salva_schedina(path, saved));
            // The numbers keep the order given.
            Assert.Equal(RuleData.Key + "@1@40;3;17;22;31", File.ReadAllText(path));

            var loaded = new stru_schedina();
            Assert.Equal(0, Load(ref loaded));
            Assert.Equal(saved.numeri, loaded.numeri);
            Assert.True(loaded.salva);
            Assert.Equal(path, loaded.percorso);
            Assert.Equal(1, loaded.versione);
        }

        [Fact]
        public void A_ticket_key_is_not_checked_and_no_numbers_load_as_none()
        {
            // A foreign key is accepted, and an empty numbers part loads as an empty array.
            File.WriteAllText(path, "Altra app@1@");
            var loaded = new stru_schedina();

            Assert.Equal(0, Load(ref loaded));
            Assert.Empty(loaded.numeri);
        }

        [Fact]
        public void Save_refuses_a_ticket_with_no_numbers_leaving_the_old_file()
        {
            File.WriteAllText(path, "old content");
            // A new ticket has numeri null, so saving returns 1 and writes nothing.
            Assert.Equal(1, op.salva_schedina(path, new stru_schedina()));
            Assert.Equal("old content", File.ReadAllText(path));
        }
    }

    public class ArchiveTestRuleTests
    {
        readonly Class_test test = new Class_test();
        /// <summary>
        /// Two combinations, 1 to 5 and 6 to 10, which the first two draws match fully.
        /// </summary>
        readonly List<string[]> combos = RuleData.Combos("1,2,3,4,5", "6,7,8,9,10");
        // Three hits on 5 January (1, 2, 3), none on 7 January, four on 3 February (1, 2, 3, 11).
        readonly string[] ticket = RuleData.Nums("1,2,3,11,40");

        public ArchiveTestRuleTests()
        {
            Phone.Clean();
            RuleData.WriteArchive("2099", RuleData.Year2099);
        }

        /// <summary>
        /// Checks the four counts and then the four amounts, each as one array.
        /// </summary>
        static void AssertTotals(struttura_test t, int due, int tre, int quattro, int cinque,
            float vDue, float vTre, float vQuattro, float vCinque)
        {
            Assert.Equal(new[] { due, tre, quattro, cinque }, new[] { t.due, t.tre, t.quattro, t.cinque });
            Assert.Equal(new[] { vDue, vTre, vQuattro, vCinque }, new[] { t.vin_due, t.vin_tre, t.vin_quattro, t.vin_cinque });
        }

        [Fact]
        public void By_year_every_draw_is_priced_with_its_own_amounts()
        {
            bool ok = false;
            var t = test.esegui_test(combos, "2099", ref ok);

            // 5 Jan: first combination full (10/10/5/1); 7 Jan: second full; 3 Feb: first has 3 (3 pairs, 1 triple).
            Assert.True(ok);
            // Amounts: pairs 50 + 60 + 12 = 122, triples 200 + 250 + 15.5 = 465.5, fours 1500 +
            // 2000, fives 200000 + 150000.
            AssertTotals(t, 23, 21, 10, 2,
                10 * 5f + 10 * 6f + 3 * 4f, 10 * 20f + 10 * 25f + 15.5f, 5 * 300f + 5 * 400f, 200000f + 150000f);
        }

        [Fact]
        public void By_month_only_that_months_draws_count()
        {
            bool ok = false;
            // Only the third draw counts. The first combination holds 1, 2 and 3 of it: 3 pairs at
            // 4 and 1 triple at 15.5.
            var t = test.esegui_test(combos, "2099", "febbraio", ref ok);

            Assert.True(ok);
            AssertTotals(t, 3, 1, 0, 0, 12f, 15.5f, 0f, 0f);
        }

        [Fact]
        public void By_day_a_full_match_counts_10_pairs_10_triples_5_fours_1_five()
        {
            bool ok = false;
            // Only the first draw counts, and the first combination matches it fully at that
            // draw's amounts.
            var t = test.esegui_test(combos, "2099", "gennaio", "5", ref ok);

            Assert.True(ok);
            AssertTotals(t, 10, 10, 5, 1, 50f, 200f, 1500f, 200000f);
        }

        [Fact]
        public void A_day_with_no_draw_is_not_ok_and_a_month_with_none_is_ok_with_zeros()
        {
            bool ok = true;
            var day = test.esegui_test(combos, "2099", "gennaio", "3", ref ok);   // 3 is a February day
            // A day with no draw in that month makes ok false and leaves all totals at zero.
            Assert.False(ok);
            AssertTotals(day, 0, 0, 0, 0, 0f, 0f, 0f, 0f);

            ok = true;
            // The ticket test follows the same rule for a missing day.
            Assert.Equal(0, test.esegui_test_schedina(ticket, "2099", "gennaio", "6", ref ok).due);
            Assert.False(ok);

            ok = false;
            // A month with no draws still gives ok true, with zero totals.
            var month = test.esegui_test(combos, "2099", "marzo", ref ok);
            Assert.True(ok);
            AssertTotals(month, 0, 0, 0, 0, 0f, 0f, 0f, 0f);
        }

        [Fact]
        public void A_year_with_no_archive_file_throws()
        {
            bool ok = true;
            // A missing year file is not caught, so FileNotFoundException reaches the caller.
            Assert.Throws<FileNotFoundException>(() => test.esegui_test(combos, "2098", ref ok));
        }

        [Fact]
        public void Ticket_by_year_counts_the_whole_ticket_as_one_play_per_draw()
        {
            bool ok = false;
            var t = test.esegui_test_schedina(ticket, "2099", ref ok);

            // 5 Jan: 1,2,3 (3 pairs, 1 triple); 7 Jan: none; 3 Feb: 1,2,3,11 (6 pairs, 4 triples, 1 four).
            Assert.True(ok);
            // Amounts: pairs 15 + 24 = 39, triples 20 + 62 = 82, and one four at 250.
            AssertTotals(t, 9, 5, 1, 0, 3 * 5f + 6 * 4f, 20f + 4 * 15.5f, 250f, 0f);
        }

        [Fact]
        public void Ticket_by_month()
        {
            bool ok = false;
            var t = test.esegui_test_schedina(ticket, "2099", "gennaio", ref ok);

            Assert.True(ok);
            // Only the first draw counts, where 1, 2 and 3 hit.
            AssertTotals(t, 3, 1, 0, 0, 15f, 20f, 0f, 0f);
        }

        [Fact]
        public void Ticket_by_day_with_six_numbers_holding_the_draw_is_a_full_match()
        {
            bool ok = false;
            // Six numbers holding the whole draw count as one full match, priced at the second
            // draw's amounts: 60, 250, 2000, 150000.
            var t = test.esegui_test_schedina(RuleData.Nums("9,6,7,8,10,40"), "2099", "gennaio", "7", ref ok);

            Assert.True(ok);
            AssertTotals(t, 10, 10, 5, 1, 60f, 250f, 2000f, 150000f);
        }

        [Fact]
        public void Numbers_are_compared_as_text()
        {
            bool ok = false;
            // "05" is not the drawn "5": four hits, not five.
            var t = test.esegui_test_schedina(RuleData.Nums("1,2,3,4,05"), "2099", "gennaio", "5", ref ok);

            // Four hits (1, 2, 3, 4) are 6 pairs, 4 triples and 1 four at the first draw's
            // amounts: 30, 80 and 300.
            AssertTotals(t, 6, 4, 1, 0, 30f, 80f, 300f, 0f);
        }

        [Fact]
        public void The_days_of_a_month_are_listed_in_archive_order()
        {
            var op = new Class_operazioni();
            // Days come back in the order of the records in the file, and a month with no draw
            // gives none.
            Assert.Equal(new[] { "5", "7" }, op.ritorna_giorni_archivio("2099", "gennaio"));
            Assert.Empty(op.ritorna_giorni_archivio("2099", "marzo"));
        }
    }

    public class WinningsRuleTests : IDisposable
    {
        readonly Class_controllo_vincite check = new Class_controllo_vincite();
        /// <summary>
        /// Field initializers run before the constructor body, so before holds the app's draw until
        /// Dispose restores it.
        /// </summary>
        readonly struttura_vincicasa before = MainActivity.VALORI_SERVER;

        public WinningsRuleTests()
        {
            Phone.Clean();
            // A known draw replaces the shared static, so every check below uses these numbers and
            // amounts.
            MainActivity.VALORI_SERVER = new struttura_vincicasa
            {
                data = "5 gennaio 2099",
                num1 = "3", num2 = "17", num3 = "22", num4 = "31", num5 = "40",
                vin2 = "10", vin3 = "5", vin4 = "2", vin5 = "1",
                val2 = "5,00", val3 = "20,00", val4 = "300,00", val5 = "200000,00",
            };
        }

        public void Dispose() => MainActivity.VALORI_SERVER = before;

        [Fact]
        public void Combinations_count_and_pay_each_level_with_their_detail()
        {
            var v = check.controlla_vincita(RuleData.Combos(
                "3,17,22,31,40",     // 5 hits
                "03,4,17,20,21",     // 1 hit: "03" is not "3"
                "1,2,6,7,8",         // none
                "3,5,17,22,39",      // 3 hits
                "3,17,22,31,38"));   // 4 hits

            // Counts are summed over combinations: 5 hits give 10, 10, 5, 1; 3 hits give 3, 1; 4
            // hits give 6, 4, 1; a single hit gives nothing.
            Assert.Equal(new[] { 10 + 3 + 6, 10 + 1 + 4, 5 + 1, 1 }, new[] { v.due, v.tre, v.quattro, v.cinque });
            Assert.Equal(new[] { 19 * 5f, 15 * 20f, 6 * 300f, 200000f }, new[] { v.vin_due, v.vin_tre, v.vin_quattro, v.vin_cinque });

            Assert.Equal(5, v.lista_det.Count);
            // schedina is the combination's number counted from 1 when it has a hit, and 0 when it
            // has none. The one-hit combination still gets 2.
            Assert.Equal(new[] { 1, 2, 0, 4, 5 }, v.lista_det.Select(d => d.schedina));
            // num_vinc lists the positions of the hits inside the combination, so "17" in the
            // second is at 2.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, v.lista_det[0].num_vinc);
            Assert.Equal(new[] { 2 }, v.lista_det[1].num_vinc);
            Assert.Empty(v.lista_det[2].num_vinc);
            Assert.Equal(new[] { 0, 2, 3 }, v.lista_det[3].num_vinc);
            Assert.Equal(new[] { 0, 1, 2, 3 }, v.lista_det[4].num_vinc);
            // One hit pays nothing, so the second combination's vincita is 0.
            Assert.Equal(new[] { 10 * 5f + 10 * 20f + 5 * 300f + 200000f, 0f, 0f, 3 * 5f + 20f, 6 * 5f + 4 * 20f + 300f },
                v.lista_det.Select(d => d.vincita));
        }

        [Theory]
        [InlineData("40,1,3,9,22,31", 6, 4, 1, 0, new[] { 0, 2, 4, 5 })]
        [InlineData("31,40,3,22,17", 10, 10, 5, 1, new[] { 0, 1, 2, 3, 4 })]
        [InlineData("1,2,03,9", 0, 0, 0, 0, new int[] { })]
        public void A_ticket_counts_its_hits_as_one_play(string numbers, int due, int tre, int quattro, int cinque, int[] positions)
        {
            // A ticket is one play whatever its length. "40,1,3,9,22,31" hits 40, 3, 22 and 31 at
            // positions 0, 2, 4 and 5: four hits give 6, 4, 1.
            var v = check.controlla_vincita_schedina(RuleData.Nums(numbers));

            Assert.Equal(new[] { due, tre, quattro, cinque }, new[] { v.due, v.tre, v.quattro, v.cinque });
            Assert.Equal(new[] { due * 5f, tre * 20f, quattro * 300f, cinque * 200000f },
                new[] { v.vin_due, v.vin_tre, v.vin_quattro, v.vin_cinque });
            var det = Assert.Single(v.lista_det);
            Assert.Equal(positions, det.num_vinc);
            // As with combinations, schedina is 1 with any hit and 0 with none.
            Assert.Equal(positions.Length > 0 ? 1 : 0, det.schedina);
        }

        [Fact]
        public void A_system_has_won_when_one_combination_has_two_hits()
        {
            // Each combination in the first call has one hit, since "03" and "022" match nothing,
            // so the result is false. The second call has 17 and 40 together.
            Assert.False(check.controlla_vincite_sistemi_ok(RuleData.Combos("3,1,2,4,5", "17,6,7,8,9", "03,022,1,2,4")));
            Assert.True(check.controlla_vincite_sistemi_ok(RuleData.Combos("3,1,2,4,5", "17,6,7,8,40")));
        }

        [Theory]
        [InlineData("3,1,2,4,5,6", false)]
        [InlineData("03,17,2", false)]
        [InlineData("1,17,2,40", true)]
        public void A_ticket_has_won_with_two_hits(string numbers, bool won)
        {
            // At least two hits are needed. "03" does not count as 3.
            Assert.Equal(won, check.controlla_vincite_schedine_ok(RuleData.Nums(numbers)));
        }

        [Fact]
        public void An_italian_amount_is_read_with_comma_decimals_and_dot_thousands()
        {
            // '.' is read as the thousands mark and ',' as the decimal mark. A text with no digits
            // throws.
            Assert.Equal(1234.5f, check.ritorna_numero("€ 1.234,50"));
            Assert.Throws<FormatException>(() => check.ritorna_numero("€"));
        }
    }

    public class CombinationBuilderRuleTests : IDisposable
    {
        readonly Class_elaboratore_combinazioni builder = new Class_elaboratore_combinazioni();
        /// <summary>
        /// Kept so Dispose can restore the app's system after the builder replaces it.
        /// </summary>
        readonly sistema before = MainActivity.SISTEMA_GLOBALE;
        /// <summary>
        /// A marker list, compared by reference to see whether the builder replaced the global
        /// list.
        /// </summary>
        readonly List<string[]> untouched = new List<string[]> { new[] { "x" } };

        public CombinationBuilderRuleTests()
        {
            Phone.Clean();
            MainActivity.SISTEMA_GLOBALE = new sistema { lista_combinazioni = untouched };
        }

        public void Dispose() => MainActivity.SISTEMA_GLOBALE = before;

        /// <summary>
        /// 41 is prime and 7 is not a multiple of it, so i * 7 % 41 is distinct for i from 1 to 40.
        /// With 12: 7, 14, 21, 28, 35, 1, 8, 15, 22, 29, 36, 2.
        /// </summary>
        static string[] Numbers(int count) =>
            Enumerable.Range(1, count).Select(i => (i * 7 % 41).ToString()).ToArray();   // distinct, not in order

        bool Build(string[] numbers, int cost, out string[] texts)
        {
            // The marker value shows whether the builder wrote texts.
            texts = new[] { "before" };
            // The results land in SISTEMA_GLOBALE.lista_combinazioni and in texts.
            return builder.elabora_dinamico(numbers, cost, ref texts, new bool[] { }, new bool[] { }, false);
        }

        [Theory]
        [InlineData(12, 5)]
        [InlineData(16, 13)]
        [InlineData(18, 20)]
        [InlineData(12, 792)]   // every five of twelve
        public void Builds_cost_different_ascending_combinations_of_the_chosen_numbers(int count, int cost)
        {
            string[] numbers = Numbers(count);

            Assert.True(Build(numbers, cost, out string[] texts));

            var list = MainActivity.SISTEMA_GLOBALE.lista_combinazioni;
            Assert.NotSame(untouched, list);
            Assert.Equal(cost, list.Count);
            // texts holds each combination joined by commas, in list order.
            Assert.Equal(list.Select(c => string.Join(",", c)), texts);
            foreach (string[] c in list)
            {
                Assert.Equal(5, c.Length);
                Assert.All(c, n => Assert.Contains(n, numbers));
                int[] values = c.Select(int.Parse).ToArray();
                // Each combination is ascending by numeric value, with no repeats.
                Assert.Equal(values.OrderBy(v => v).Distinct(), values);
            }
            Assert.Equal(cost, texts.Distinct().Count());
            // When the slots, cost * 5, are at least the count, every chosen number appears. For
            // 12 numbers at cost 5 that is 25 slots.
            if (cost * 5 >= count)
                Assert.Equal(numbers.OrderBy(n => n), list.SelectMany(c => c).Distinct().OrderBy(n => n));
        }

        [Fact]
        public void The_first_combinations_share_no_pair_and_the_same_input_gives_the_same_system()
        {
            string[] numbers = RuleData.Nums("40,3,17,22,31,9,12,1,28,35,6,14");

            Assert.True(Build(numbers, 8, out string[] first));
            // Ascending by value, not by text; the second takes the five numbers not used yet.
            Assert.Equal("1,3,6,9,12", first[0]);
            // After 1,3,6,9,12, the next five smallest unused numbers, taken by value, form the
            // second combination.
            Assert.Equal("14,17,22,28,31", first[1]);

            // Reversed input gives the same system, so the input order has no effect.
            Assert.True(Build(Enumerable.Reverse(numbers).ToArray(), 8, out string[] again));
            Assert.Equal(first, again);
        }

        [Theory]
        [InlineData(4, 1)]      // fewer than five numbers
        [InlineData(12, 0)]     // cost below 1
        [InlineData(5, 2)]      // five numbers make one combination only
        [InlineData(12, 793)]   // more than every five of twelve
        public void Refuses_and_changes_nothing(int count, int cost)
        {
            Assert.False(Build(Numbers(count), cost, out string[] texts));
            // A refused build leaves both the global list and texts as they were.
            Assert.Same(untouched, MainActivity.SISTEMA_GLOBALE.lista_combinazioni);
            Assert.Equal(new[] { "before" }, texts);
        }

        [Fact]
        public void Twenty_eight_numbers_and_thirty_combinations_are_built_fast_using_every_number()
        {
            string[] numbers = Numbers(28);
            var clock = Stopwatch.StartNew();

            Assert.True(Build(numbers, 30, out string[] texts));

            // The whole build must finish within one second.
            Assert.True(clock.ElapsedMilliseconds < 1000, $"took {clock.ElapsedMilliseconds} ms");
            Assert.Equal(30, texts.Distinct().Count());
            // 150 slots over 28 numbers, and all 28 numbers are used.
            Assert.Equal(28, MainActivity.SISTEMA_GLOBALE.lista_combinazioni.SelectMany(c => c).Distinct().Count());
        }
    }

    public class SaveNameRuleTests
    {
        readonly Fragment_operazioni fragment = new Fragment_operazioni();

        public SaveNameRuleTests() => Phone.Clean();

        [Fact]
        public void Plain_names_with_spaces_letters_and_digits_are_accepted()
        {
            // Accented letters, digits and spaces pass the check.
            Assert.True(fragment.controllo_testo_salvataggio("Sistema del lunedì 12"));
        }

        [Fact]
        public void Each_special_character_is_refused()
        {
            // Each character is tried alone inside a plain name, and a failure message names the
            // character that was accepted.
            foreach (char c in ";,.:|/\\-!\"*+_")
                Assert.False(fragment.controllo_testo_salvataggio("sis" + c + "1"), "accepted " + c);
        }
    }
}
