/*
 * Turns a width-by-height image, given as a flat spread of colors read row by row, into a
 * black-and-white picture. Evaluate reads the Width and Height pins from their first slice only
 * and converts every pixel to a weighted grey value through GrauBerechnen. It stores those values
 * in Grey, indexed [row, column]. A second pass rounds each value, writes it as an opaque grey
 * color to the same flat index, and adds its scaled rounding remainder to neighbouring pixels.
 * Grey and DitheringArray are rebuilt on every call, so nothing carries over between frames.
 */
#region usings
using System;
using System.ComponentModel.Composition;

using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Utils.VColor;
using VVVV.Core.Logging;
#endregion usings

namespace VVVV.Nodes
{
	#region PluginInfo
	[PluginInfo(Name = "FloydColorsimple", Category = "Color", Help = "Basic template with one color in/out", Tags = "")]
	#endregion PluginInfo
	public class ColorFloydColorsimpleNode : IPluginEvaluate
	{
		#region fields & pins
		[Input("Input")]
		private ISpread<RGBAColor> FColorIn;
        [Input("Width", DefaultValue = 64)]
        private IDiffSpread<int> FWidthIn;
        [Input("Height", DefaultValue = 64)]
        private IDiffSpread<int> FHeightIn;
		[Output("Output")]
		private ISpread<RGBAColor> FColorOut;

		[Import()]
		private ILogger FLogger;
        /// <summary>
        /// Rounded output value per pixel, indexed [row, column], and replaced on every Evaluate
        /// call.
        /// </summary>
        public double[,] DitheringArray;
        public double[,] Grey;
		#endregion fields & pins
		
		//called when data for any output pin is requested
		public void Evaluate(int SpreadMax)
		{
			FColorOut.SliceCount = SpreadMax;
            int AnzahlZeilen = FHeightIn[0];            //y
            int AnzahlSpalten = FWidthIn[0];            //x
            
            DitheringArray = new double[AnzahlZeilen, AnzahlSpalten];
            Grey = new double[AnzahlZeilen, AnzahlSpalten];
            int x, y;
            double GreyR;
            double rot, gruen, blau;
            rot = gruen = blau = 0d;

            for(x = 0; x < AnzahlSpalten; x++)
            {
                for (y = 0; y < AnzahlZeilen; y++)
                {
                    // The flat index x + y * width walks the image row by row, so with width 64
                    // the pixel at x 3, y 2 is slice 131.
                    rot = FColorIn[x + y * AnzahlSpalten].R;
                    gruen = FColorIn[x + y * AnzahlSpalten].G;
                    blau = FColorIn[x + y * AnzahlSpalten].B;
                    Grey[y, x] = GrauBerechnen(rot, gruen, blau);
                }
            }
            for(x = 0; x < AnzahlSpalten; x++)
            {
                for(y = 0; y < AnzahlZeilen; y++)
                {
                    // Math.Round rounds halves to even by default, so 0.5 becomes 0 and 1.5
                    // becomes 2.
                    DitheringArray[y, x] = Math.Round(Grey[y, x]);
                    FColorOut[x + y * AnzahlSpalten] = new RGBAColor(DitheringArray[y, x], DitheringArray[y, x], DitheringArray[y, x], 1);
                    // This remainder is spread by the steps below onto pixels that this
                    // column-by-column walk has not yet visited.
                    GreyR = Grey[y, x] - Math.Round(Grey[y, x]);
                    if (y + 1 < AnzahlZeilen)
                    {
                        Grey[y + 1, x] = Grey[y + 1, x] + 0d * GreyR;
                    }
                    // Only rows from 2 onward pass the remainder to the pixel one row up in the
                    // next column.
                    if (y > 1)
                    {
                        if (x + 1 < AnzahlSpalten)
                        {
                            Grey[y - 1, x + 1] = Grey[y - 1, x + 1] + 0d * GreyR;
                        }
                    }
                    if (x + 1 < AnzahlSpalten)
                    {
                        Grey[y, x + 1] = Grey[y, x + 1] + 0d * GreyR;
                    }
                    if (y + 1 < AnzahlZeilen)
                    {
                        if (x + 1 < AnzahlSpalten)
                        {
                            Grey[y + 1, x + 1] = Grey[y + 1, x + 1] + 0d * GreyR;
                        }
                    }
                }
            }


		}
		/// <summary>
		/// Multiplies each channel by its weight and rounds the sum, so R 0.8, G 0.6 and B 0.2 give
		/// 0.2392 + 0.3522 + 0.0228 = 0.6142, which is returned as 1.
		/// </summary>
		public double GrauBerechnen(double rot, double gruen, double blau)
        {
            //obsacht wenn, hier kein Faltungsoperator verwendet wird, dann muss die Mattix auch setransponiert sein
            // die unteren drei Werte ergeben in Summe eins und sind die bgewichtungsprozente nach Wikpedia Grauwert 
            double[,] Gewichtsmatrix =
            {
                { rot * 0.299 },
                { gruen * 0.587 },
                { blau * 0.114 }
            };
            return Math.Round(Gewichtsmatrix[0, 0] + Gewichtsmatrix[1, 0] + Gewichtsmatrix[2, 0]);
        }
	}
}
