/*
 * These tests check the Bitmapa picture transformations and the program that runs them. Each test
 * builds its pictures in a fresh random temporary folder. It then reads the copies written to the
 * Inverzia, Sivoton and Prahovanie subfolders beside the source picture. The pixel tests use a
 * one-pixel picture, while one test runs the whole assembly under mono.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace ParalellComputing.Tests
{
    public class BitmapaTests
    {
        /// <summary>
        /// A new random name under the temp path keeps tests from seeing each other's files or
        /// copies.
        /// </summary>
        static string NovyAdresar()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        // Runs the transformation on a one-pixel PNG of the given colour (a PNG keeps it exact) and
        // returns the pixel of the copy saved into the subfolder.
        static Color Transformovat(Color farba, Action<Bitmapa> transformacia, string podadresar)
        {
            string adresar = NovyAdresar();
            string subor = Path.Combine(adresar, "obrazok.png");
            using (Bitmap obrazok = new Bitmap(1, 1))
            {
                obrazok.SetPixel(0, 0, farba);
                obrazok.Save(subor, ImageFormat.Png);
            }
            transformacia(new Bitmapa(subor));
            using (Bitmap kopia = new Bitmap(Path.Combine(adresar, podadresar, "obrazok.png")))
            {
                return kopia.GetPixel(0, 0);
            }
        }

        [Fact]
        public void ProgramTransformsEveryJpgIntoThreeFolders()
        {
            string koren = NovyAdresar();
            string obrazky = Directory.CreateDirectory(Path.Combine(koren, "Obrazky")).FullName;
            // Obrazky lies three levels above this working directory, so the assertions below pass
            // only if the program finds the pictures from there.
            string pracovny = Directory.CreateDirectory(Path.Combine(koren, "a", "b", "c")).FullName;
            foreach (string nazov in new[] { "prvy.jpg", "druhy.jpg", "iny.png" })
            {
                using (Bitmap obrazok = new Bitmap(4, 3))
                {
                    obrazok.Save(Path.Combine(obrazky, nazov), ImageFormat.Jpeg);
                }
            }

            // The assembly path is quoted so a path containing spaces stays one argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(Bitmapa).Assembly.Location + "\"")
            {
                WorkingDirectory = pracovny,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            // MONO_IOMAP=all makes Mono match file paths without regard to case, and LANG asks for
            // UTF-8 so the Slovak diacritics survive.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["LANG"] = "C.UTF-8";
            using (Process proces = Process.Start(start))
            {
                // Closing input gives the program end-of-file, so any read from the console
                // returns at once instead of hanging the test.
                proces.StandardInput.Close();
                // Output is read to the end before waiting, since waiting first could block
                // forever once the pipe buffer fills.
                string vystup = proces.StandardOutput.ReadToEnd();
                proces.WaitForExit();
                Assert.Contains("Prebiehajú grafické transformácie bitových máp.", vystup);
                Assert.Matches(@"Grafické transformácie sú hotové \[čas: \d+ ms\]\.", vystup);
            }
            foreach (string podadresar in new[] { "Inverzia", "Sivoton", "Prahovanie" })
            {
                string[] kopie = Directory.GetFiles(Path.Combine(obrazky, podadresar))
                    .Select(Path.GetFileName).OrderBy(k => k).ToArray();
                // The PNG must be left out, and both JPEGs keep their names in every folder.
                Assert.Equal(new[] { "druhy.jpg", "prvy.jpg" }, kopie);
            }
        }

        [Fact]
        public void InvertovatInvertsEachChannelAndDropsTransparency()
        {
            // Each colour channel becomes 255 minus its value: 255-10=245, 255-200=55, 255-30=225.
            // Alpha goes from 100 to 255.
            Color c = Transformovat(Color.FromArgb(100, 10, 200, 30), b => b.Invertovat(), "Inverzia");
            Assert.Equal(Color.FromArgb(255, 245, 55, 225).ToArgb(), c.ToArgb());
        }

        [Fact]
        public void PreviestDoSivotonuWeighsTheOriginalNotAnEarlierResult()
        {
            // Inverting first gives (155,105,205), but the expected grey is 123. That matches
            // weights 0.299, 0.587 and 0.114 applied to the original and truncated:
            // 29.9+88.05+5.7=123.65.
            Color c = Transformovat(Color.FromArgb(100, 150, 50), b =>
            {
                b.Invertovat();
                b.PreviestDoSivotonu();
            }, "Sivoton");
            Assert.Equal(Color.FromArgb(123, 123, 123).ToArgb(), c.ToArgb());
        }

        [Fact]
        public void PrahovatSetsAChannelEqualToPrahToZeroAndOneAboveTo255()
        {
            // A value of 128 is not above the threshold and becomes 0, 129 becomes 255, and 0
            // stays 0.
            Color c = Transformovat(Color.FromArgb(128, 129, 0), b => b.Prahovat(128), "Prahovanie");
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), c.ToArgb());
        }

        [Fact]
        public void TransformationsWorkOnAnIndexedPictureLikeAGreyscaleJpeg()
        {
            string adresar = NovyAdresar();
            string subor = Path.Combine(adresar, "obrazok.png");
            // An indexed format has no per-pixel colour to set, so the transformations must cope
            // with pixels that are palette entries.
            using (Bitmap obrazok = new Bitmap(1, 1, PixelFormat.Format8bppIndexed))
            {
                // Its one pixel takes palette entry 0, black.
                obrazok.Save(subor, ImageFormat.Png);
            }
            Bitmapa bitmapa = new Bitmapa(subor);
            bitmapa.Invertovat();
            bitmapa.PreviestDoSivotonu();
            bitmapa.Prahovat(128);
            foreach (string podadresar in new[] { "Inverzia", "Sivoton", "Prahovanie" })
            {
                using (Bitmap kopia = new Bitmap(Path.Combine(adresar, podadresar, "obrazok.png")))
                {
                    // Each transformation starts from the original black pixel, so only the
                    // inversion turns white. Grey of black is black, and 0 falls at or below 128.
                    Color farba = podadresar == "Inverzia" ? Color.White : Color.Black;
                    Assert.Equal(farba.ToArgb(), kopia.GetPixel(0, 0).ToArgb());
                }
            }
        }
    }
}
