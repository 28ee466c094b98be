using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace ParalellComputing
{
    class Bitmapa
    {
        Bitmap bitovaMapa;
        ImageFormat format;
        string subor;

        public Bitmapa(string subor)
        {
            // GDI+ keeps the source file open for as long as this bitmap exists.
            bitovaMapa = new Bitmap(subor);
            format = bitovaMapa.RawFormat;
            // An indexed picture, such as a greyscale JPEG, refuses SetPixel, so it is drawn once
            // into a 32-bit copy; any other stays as loaded, as drawing would round the colours of
            // semi-transparent pixels.
            if ((bitovaMapa.PixelFormat & PixelFormat.Indexed) != 0)
            {
                Bitmap nacitana = bitovaMapa;
                bitovaMapa = new Bitmap(nacitana);
                nacitana.Dispose();
            }
            this.subor = subor;
        }

        /// <summary>
        /// Meni farebný obraz na inverzný
        /// </summary>
        public void Invertovat()
        {
            // Each operation works on a clone, so the loaded picture stays unchanged and every
            // operation starts from the original.
            Bitmap novaBitMap = (Bitmap)bitovaMapa.Clone();

            for (int w = 0; w < novaBitMap.Width; w++)
            {
                for (int h = 0; h < novaBitMap.Height; h++)
                {
                    Color c = novaBitMap.GetPixel(w, h);
                    // The three-argument FromArgb sets alpha to 255, so source transparency is
                    // dropped. Example: (10, 200, 30) becomes (245, 55, 225).
                    novaBitMap.SetPixel(w, h, Color.FromArgb(255 - c.R, 255 - c.G, 255 - c.B));
                }
            }
            FileInfo obrazok = new FileInfo(subor);
            string adresar = obrazok.DirectoryName;
            // CreateDirectory also succeeds when the folder already exists. The copy keeps the
            // source file name in the subfolder, so the original is not overwritten. It is saved in
            // the format the picture was loaded in, and then released.
            string path = Directory.CreateDirectory(adresar + "\\Inverzia").FullName;
            novaBitMap.Save(Path.Combine(path, obrazok.Name), format);
            novaBitMap.Dispose();
        }

        /// <summary>
        /// Meni obraz na siviestupnovo
        /// </summary>
        public void PreviestDoSivotonu()
        {
            Bitmap novaBitMap = (Bitmap)bitovaMapa.Clone();
            for (int w = 0; w < novaBitMap.Width; w++)
            {
                for (int h = 0; h < novaBitMap.Height; h++)
                {
                    Color c = novaBitMap.GetPixel(w, h);
                    // The weights sum to 1.0, so the result stays within 0..255. The cast
                    // truncates: (100, 150, 50) gives 123.65, stored as 123.
                    int vysledok = (int)((0.2990 * c.R) + (0.5870 * c.G) + (0.1140 * c.B));
                    novaBitMap.SetPixel(w, h, Color.FromArgb(vysledok, vysledok, vysledok));
                }
            }
            FileInfo obrazok = new FileInfo(subor);
            string adresar = obrazok.DirectoryName;
            string path = Directory.CreateDirectory(adresar + "\\Sivoton").FullName;
            novaBitMap.Save(Path.Combine(path, obrazok.Name), format);
            novaBitMap.Dispose();
        }
        
        /// <summary>
        /// Mení obraz na čiernobiely pomocou prahovania
        /// </summary>
        /// <param name="prah"> Prah podľa ktorého sa posudzuje čierna farba </param>
        public void Prahovat(int prah)
        {
            Bitmap novaBitMap = (Bitmap)bitovaMapa.Clone();
            for (int w = 0; w < novaBitMap.Width; w++)
            {
                for (int h = 0; h < novaBitMap.Height; h++)
                {
                    Color c = novaBitMap.GetPixel(w, h);
                    // The comparison is strict, so a channel equal to prah becomes 0. Channels are
                    // tested separately, so a pixel can end up in any of eight colours. prah 255
                    // gives all black; a negative prah gives all white.
                    int vysledokR = c.R > prah ? 255 : 0;
                    int vysledokG = c.G > prah ? 255 : 0;
                    int vysledokB = c.B > prah ? 255 : 0;
                    novaBitMap.SetPixel(w, h, Color.FromArgb(vysledokR, vysledokG, vysledokB));
                }
            }
            FileInfo obrazok = new FileInfo(subor);
            string adresar = obrazok.DirectoryName;
            string path = Directory.CreateDirectory(adresar + "\\Prahovanie").FullName;
            novaBitMap.Save(Path.Combine(path, obrazok.Name), format);
            novaBitMap.Dispose();
        }
    }
}
