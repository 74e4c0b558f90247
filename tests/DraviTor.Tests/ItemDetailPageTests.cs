using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DraviTor.Models;
using DraviTor.ViewModels;
using DraviTor.Views;
using Xamarin.Forms;
using Xunit;

namespace DraviTor.Tests
{
    // The page as its XAML joins it; the stand-in device writes what the phone does to the console.
    public class ItemDetailPageTests
    {
        /// <summary>
        /// Both numbers are set by default. Passing "", " " or null for either one lets a test
        /// leave that number out.
        /// </summary>
        static Item Martin(string telMobile = "06 12 34 56 78", string tel2 = "04 78 00 00 00")
        {
            return new Item
            {
                Id = "1", NomEntreprise = "Boulangerie Martin", NomReferent = "Anne Martin", Nom_Referent = "Martin", Prenom_Referent = "Anne",
                TelMobile = telMobile, Tel2 = tel2, Mail = "anne@martin.fr", Adresse = "3 rue du Four, Lyon", Intro = "<p>Pain</p>",
            };
        }

        static ItemDetailPage Show(Item item)
        {
            return new ItemDetailPage(new ItemDetailViewModel(item));
        }

        static string Tap(Page page, string image)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            // First throws if no visible button shows that image, which fails the test.
            page.Children.OfType<ImageButton>().First(b => b.IsVisible && b.Source.File == image + ".png").SendClicked();
            return output.ToString();
        }

        // The phone's UI thread: what is posted to it runs once the tap in hand has returned.
        class UiThread : SynchronizationContext
        {
            readonly Queue<Action> posted = new Queue<Action>();

            /// <summary>
            /// Callbacks are only queued, not run. The lock keeps posts from other threads from
            /// corrupting the queue.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                lock (posted) posted.Enqueue(() => d(state));
            }

            /// <summary>
            /// Runs the queued callbacks in order, including any they post in turn, until the queue
            /// is empty.
            /// </summary>
            public void RunPosted()
            {
                while (posted.Count > 0) posted.Dequeue()();
            }
        }

        static int VisibleCallButtons(Page page)
        {
            return page.Children.OfType<ImageButton>().Count(b => b.IsVisible && b.Source.File == "tel.png");
        }

        [Fact]
        public void ShowsTheItemAndHidesEmptyNumbers()
        {
            var page = Show(Martin());

            Assert.Equal("Boulangerie Martin", page.Title);
            // Labels whose text ends with ':' are left out, leaving the bound values in the page's
            // XAML order.
            Assert.Equal(new[] { "Boulangerie Martin", "Anne Martin", "06 12 34 56 78", "04 78 00 00 00", "anne@martin.fr", "3 rue du Four, Lyon" },
                page.Children.OfType<Label>().Select(l => l.Text).Where(t => !t.EndsWith(":")));
            // With both numbers set, 3 tel buttons are visible. With both empty, blank or null,
            // only 1 remains, so each number's own button hides when that number is missing.
            Assert.Equal(3, VisibleCallButtons(page));
            Assert.Equal(1, VisibleCallButtons(Show(Martin("", " "))));
            Assert.Equal(1, VisibleCallButtons(Show(Martin(null, null))));
        }

        [Fact]
        public async Task ShareWritesTheVCardAndSharesIt()
        {
            var output = Tap(Show(Martin()), "share");

            var file = Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, "Boulangerie Martin.vcf");
            var vcard = File.ReadAllText(file);
            foreach (var line in new[] { "N:Martin;Anne", "FN:Anne Martin", "ORG:Boulangerie Martin", "TEL;TYPE=WORK;VOICE:06 12 34 56 78",
                "TEL;TYPE=HOME;VOICE:04 78 00 00 00", "ADR;TYPE=WORK:;;3 rue du Four, Lyon", "EMAIL;TYPE=PREF,INTERNET:anne@martin.fr" })
            {
                // Each field must be a whole line between CRLF endings, for example "\r\nFN:"
                // followed by the full name and "\r\n".
                Assert.Contains("\r\n" + line + "\r\n", vcard);
            }
            Assert.Contains("Contact Boulangerie Martin - " + file, output);

            // The sheet closes back on the UI thread, so the tap must not wait for it there.
            var ui = new UiThread();
            // The tap runs on a pool thread that uses UiThread, and RunPosted then runs what the
            // share posted. A tap that waited synchronously on the share would block before
            // RunPosted and never return.
            var tap = Task.Run(() => { SynchronizationContext.SetSynchronizationContext(ui); Tap(Show(Martin()), "share"); ui.RunPosted(); });
            // WhenAny returns tap only if it ends within 10 seconds; otherwise the delay wins and
            // Assert.Same fails.
            Assert.Same(tap, await Task.WhenAny(tap, Task.Delay(TimeSpan.FromSeconds(10))));
        }

        [Fact]
        public void CallsTheMobileElseTel2ElseAlerts()
        {
            // The mobile wins when present: "06 12 34 56 78" loses its spaces and its leading 0
            // becomes +33, giving tel:+33612345678. A number already written as "+41 ..." keeps
            // its code. With a null mobile, Tel2 "04 78 00 00 00" gives +33478000000.
            Assert.Contains("tel:+33612345678", Tap(Show(Martin()), "tel"));
            Assert.Contains("tel:+41220000000", Tap(Show(Martin("", "+41 22 000 00 00")), "tel"));
            Assert.Contains("tel:+33478000000", Tap(Show(Martin(null)), "tel"));

            foreach (var none in new[] { "", null })
            {
                // With neither number, the tap shows an alert and opens no URI.
                var output = Tap(Show(Martin(none, none)), "tel");
                Assert.Contains("aucun numéro de téléphone dans la fiche...", output);
                Assert.DoesNotContain("Ouvre", output);
            }
        }

        [Fact]
        public void SmsGoesToTheMobileOnly()
        {
            Assert.Contains("sms:+33612345678", Tap(Show(Martin()), "sms"));

            foreach (var none in new[] { "", null })
            {
                // Only the mobile is removed and Tel2 stays set, yet sms still refuses.
                var output = Tap(Show(Martin(none)), "sms");
                Assert.Contains("Action impossible - aucun numéro de téléphone mobile dans la fiche...", output);
                Assert.DoesNotContain("Ouvre", output);
            }
        }

        [Fact]
        public void MailOpensMailto()
        {
            Assert.Contains("mailto:anne@martin.fr", Tap(Show(Martin()), "envelope"));
        }

        [Fact]
        public void PictureDecodesFromBase64()
        {
            var item = Martin();
            // The bytes must round-trip: the Image's stream gives back exactly the bytes encoded
            // here. Without a Base64 string, Source stays null.
            item.DownloadedImageBase64String = Convert.ToBase64String(new byte[] { 137, 80, 78, 71 });

            var source = Show(item).Children.OfType<Image>().Single().Source;
            var bytes = new MemoryStream();
            // Source.Stream is a factory, so calling it opens a new stream.
            source.Stream().CopyTo(bytes);
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, bytes.ToArray());
            Assert.Null(Show(Martin()).Children.OfType<Image>().Single().Source);
        }

        [Fact]
        public void StartShowsTheStoredItem()
        {
            // On Unix, .NET takes LocalApplicationData from XDG_DATA_HOME, which points
            // App.Database's DraviTor.db3 at a new folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
            App.Database.SaveItem(Martin());

            // App opens on the first stored item, here the only one saved.
            var page = new App().MainPage;

            Assert.IsType<ItemDetailPage>(page);
            Assert.Equal("Boulangerie Martin", page.Title);
        }
    }
}
