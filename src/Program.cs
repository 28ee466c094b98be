/*
 * Loads every .jpg in a folder three levels up into Bitmapa objects, then times their
 * transformations run in parallel across pictures. Each picture is inverted, converted to grey and
 * thresholded, with results saved to subfolders beside the source. Loading finishes before the
 * stopwatch starts, so only transformation time is reported.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace ParalellComputing
{
    class Program
    {
        static void Main(string[] args)
        {
            DirectoryInfo obrazky = new DirectoryInfo("..\\..\\..\\Obrazky");
            FileInfo[] obrazokSubor = obrazky.GetFiles("*.jpg");
            ushort pocetObrazkov = (ushort)obrazokSubor.Length;
            Bitmapa[] obrazkyBitmap = new Bitmapa[pocetObrazkov];
            Stopwatch casovac = new Stopwatch();
            for (int i = 0; i < pocetObrazkov; i++)
            {
                obrazkyBitmap[i] = new Bitmapa(obrazokSubor[i].FullName);
            }

            Console.WriteLine("Prebiehajú grafické transformácie bitových máp.");

            casovac.Start();
            // Each picture's three transformations run one after the other on its own Bitmapa, so
            // no bitmap is used by two threads at once.
            Parallel.For(0, pocetObrazkov, i =>
            {
                obrazkyBitmap[i].Invertovat();
                obrazkyBitmap[i].PreviestDoSivotonu();
                // Each channel above 128 becomes 255 and the rest 0, so R=129 gives 255 while
                // R=128 gives 0.
                obrazkyBitmap[i].Prahovat(128);
            });
            casovac.Stop();

            Console.WriteLine(
                "Grafické transformácie sú hotové [čas: {0} ms].",
                casovac.ElapsedMilliseconds
            );

            Console.ReadKey();
        }
    }
}
