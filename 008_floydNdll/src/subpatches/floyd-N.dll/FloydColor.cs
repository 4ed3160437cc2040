/*
 * Turns a spread of colors, read as a Width by Height image stored row by row, into a
 * black-and-white image using Floyd–Steinberg error diffusion. Evaluate first fills DitheringArray
 * with each pixel's grey level. It then walks the grid row by row, left to right, calling
 * DitheringBerechnen on each cell. A final pass writes black or white colors to the output.
 * DitheringArray is rebuilt on every evaluation, and the scan order matters because each cell
 * spreads its error only onto cells not yet visited.
 */
#region usings
using System.ComponentModel.Composition;
using System.Drawing;

using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Utils.VColor;

using VVVV.Core.Logging;
#endregion usings

namespace VVVV.Nodes
{
	#region PluginInfo
	[PluginInfo(Name = "FloydColor", Category = "Color", Help = "Basic template with one color in/out", Tags = "")]
	#endregion PluginInfo
	public class ColorFloydColorNode : IPluginEvaluate
	{
		#region fields & pins
		[Input("Input")]
		ISpread<RGBAColor> FColorIn;
		[Input("Width", DefaultValue = 64)]
		IDiffSpread<int> FWidthIn;
		[Input("Height", DefaultValue = 64)]
		IDiffSpread<int> FHeightIn;

		[Output("Output")]
		ISpread<RGBAColor> FColorOut;

		[Import()]
		ILogger FLogger;
		#endregion fields & pins
		public int[,] DitheringArray;

		//called when data for any output pin is requested
		public void Evaluate(int SpreadMax)
		{
			FColorOut.SliceCount = SpreadMax;

			int Rows = FHeightIn[0];
			int Columns = FWidthIn[0];
			// Only the first slice of Width and Height is used, and pixel (Zeile, Spalte) is read
			// from slice Zeile*Columns+Spalte.
			DitheringArray = new int[Rows, Columns];


            int Zeile = 0;
            int Spalte = 0;
            int AktuellerGrauwert = 0;

            Bitmap Graustufenbild = new Bitmap(Columns, Rows);

            int Rot = 0;
            int Gruen = 0;
            int Blau = 0;
            int graustufe = 0;
            for(Spalte = 0; Spalte < Columns; Spalte++)
	        {
                for (Zeile = 0; Zeile < Rows; Zeile++ )
	            {
	                RGBAColor Pixel = FColorIn[(Zeile * Columns) + Spalte];

                    Rot = Pixel.Color.R;
                    Gruen = Pixel.Color.G;
                    Blau = Pixel.Color.B;

                    graustufe = GrauBerechnen(Rot, Gruen, Blau);

                    DitheringArray[Zeile, Spalte] = graustufe;
	            }
	        }

	        for(Zeile = 0; Zeile < Rows; Zeile++)
	        {
                for (Spalte = 0; Spalte<Columns; Spalte++)
	            {
	                DitheringBerechnen(Zeile, Spalte);
	            }
	        }

	        for(Spalte = 0; Spalte < Columns;Spalte++)
	        {
	            for(Zeile = 0; Zeile < Rows; Zeile++)
	            {
	                RGBAColor Pixel = FColorIn[(Zeile * Columns) + Spalte];
                    AktuellerGrauwert = DitheringArray[Zeile, Spalte];
                    // After dithering, each cell holds 0 or 1, so any nonzero value becomes white.
                    if (AktuellerGrauwert == 0)
                    {
                        AktuellerGrauwert = 0;
                    }
                    else
                    {
                        AktuellerGrauwert = 255;
                    }
                    Pixel = (RGBAColor)Color.FromArgb(AktuellerGrauwert,AktuellerGrauwert,AktuellerGrauwert);
                    FColorOut[(Zeile * Columns) + Spalte] = Pixel;
	            }
	        }

        }
        
        public int GrauBerechnen(int rot, int gruen, int blau)
        {
            // Integer average of the three channels, so (255, 0, 0) gives 85.
            return (rot + gruen + blau) / 3;
        }

        public void DitheringBerechnen(int Zeile, int Spalte)
        {
            int Fehler = 0;
            if (DitheringArray[Zeile, Spalte] < 128)
            {
                // The error is divided by 16 before the weights 7, 3, 5 and 1 are applied, so it
                // truncates first: a value of 100 gives an error of 6, which adds 42 to the right,
                // 18 below-left, 30 below and 6 below-right.
                Fehler = DitheringArray[Zeile,Spalte] / 16;
                DitheringArray[Zeile,Spalte] = 0;
            }
            else
            {
                // The error is negative here: a value of 200 gives -55/16, which truncates to -3.
                Fehler = (DitheringArray[Zeile,Spalte] - 255) / 16;
                DitheringArray[Zeile,Spalte] = 1;
            }

            // Neighbours outside the grid are skipped, and their share of the error is dropped.
            bool Unten = Zeile+1 < DitheringArray.GetLength(0);
            bool Rechts = Spalte+1 < DitheringArray.GetLength(1);
            if (Unten && Spalte > 0)
                DitheringArray[Zeile+1,Spalte-1] += Fehler * 3;
            if (Unten)
                DitheringArray[Zeile+1,Spalte] += Fehler * 5;
            if (Unten && Rechts)
                DitheringArray[Zeile+1,Spalte+1] += Fehler;
            if (Rechts)
                DitheringArray[Zeile,Spalte+1] += Fehler * 7;
        }
	}
}
