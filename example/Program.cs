/*
 * Builds the app, prints its main page's title and label texts, then treats each input line as an
 * image name: the first visible ImageButton whose Source.File is the trimmed line plus ".png" is
 * tapped, or a hint is printed.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace DraviTor.Example
{
    // Plays the phone: starts the app, shows its page, then taps the button named on each input line.
    class Program
    {
        static void Main()
        {
            var page = new App().MainPage;
            Console.WriteLine(page.Title);
            foreach (var label in page.Children.OfType<Label>())
            {
                Console.WriteLine(label.Text);
            }

            string line;
            // ReadLine gives null at end of input, which ends the loop.
            while ((line = Console.ReadLine()) != null)
            {
                // For example, the line " sms " matches a button whose Source.File is "sms.png".
                // Hidden buttons are skipped, so a button the page has hidden cannot be tapped.
                var button = page.Children.OfType<ImageButton>().FirstOrDefault(b => b.IsVisible && b.Source.File == line.Trim() + ".png");
                if (button == null)
                {
                    Console.WriteLine("Aucun bouton « " + line.Trim() + " » : tel, sms, share ou envelope.");
                }
                else
                {
                    button.SendClicked();
                }
            }
        }
    }
}
