/*
 * Turns a spread of colours, read as a width-by-height image in row-major order, into a
 * black-and-white image by error-diffusion dithering. Evaluate first averages each pixel into a
 * grey value in DitheringArray. It then quantizes every cell in row order with DitheringBerechnen,
 * which pushes the rounding error onto neighbours to the right and in the next row. Finally it
 * maps the 0/1 results to black or white output colours. DitheringArray is the state shared by
 * these steps and is rebuilt on every call.
 */
#region usings
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;

using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Core.Logging;
using VVVV.Utils.VColor;
using VVVV.Utils.VMath;
using System.Drawing;

using VVVV.Utils.Image;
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
		ISpread<RGBAColor> FOutput;

		[Import()]
		ILogger FLogger;

        /// <summary>
        /// Indexed [row, column]; holds grey values before dithering and 0 or 1 after, while
        /// diffused error can push not-yet-quantized cells outside 0 to 255.
        /// </summary>
        public int[,] DitheringArray;	
		#endregion fields & pins

        //called when data for any output pin is requested
        public void Evaluate(int SpreadMax)
        {
            this.FOutput.SliceCount = SpreadMax;

            // Only the first Width and Height slices are read, so one image size applies to the
            // whole spread.
            int height = this.FHeightIn[0];
            int width = this.FWidthIn[0];

            //Array anlegen
            DitheringArray = new int[height, width];

            int i, j;
            int grau , pixel;

            //Palettendithering : SW
            Bitmap bmp = new Bitmap(width,height);
            int rot = 0; 
            int gruen= 0; 
            int blau = 0; 

            for (i = 0; i < width; i++)
            {
                for (j = 0; j < height; j++)
                {
                    // Pixel at column i, row j sits at j*width+i, so the input is read row by row.
                    int index = j * width + i;
                    RGBAColor myColor = FColorIn[index] ;
                    rot = myColor.Color.R;
                    gruen = myColor.Color.G;
                    blau = myColor.Color.B;

                    FLogger.Log(LogType.Debug, "rot: " + myColor.R.ToString() +" - "+ myColor.Color.R.ToString());

                    //graurechner aufrufen
                    grau = GrauBerechnen(rot, gruen, blau);
                    DitheringArray[j,i] = grau;
              
                }//for hohe
            }//for length


            // Rows top to bottom and columns left to right, so each cell has received all error
            // from its left and upper neighbours before it is quantized; errors only flow right
            // and downward.
            for (i = 0; i < height; i++)
            {
                for (j = 0; j < width; j++)
                {
                        //dithern aufrufen
                        DitheringBerechnen(i, j);
                }
            }

            //am ende: dithern -> s/w
            for (i = 0; i < width; i++)
            {
                for (j = 0; j < height; j++)
                {
                    pixel = DitheringArray[j, i];

                    // A dithered cell holds 0 for black or 1, which is widened to 255 for white.
                    if (pixel == 0)
                    {
                        pixel = 0;
                    }//ifpix
                    else
                    {
                        pixel = 255;
                    }//else
                    FOutput[j * width + i] = (RGBAColor)Color.FromArgb(pixel, pixel, pixel);
                }
            }

        }//evaluate
        
        #region Grauberechnung
        //Graubilderstellung
        public int GrauBerechnen (int rot, int gruen, int blau)
        {
            // Integer mean of the three channels, e.g. (255, 0, 0) gives 85.
            return (rot + gruen + blau) / 3;

        }//graubindconvert
        #endregion Grauberechnung

        //Dithern für Palette berechnen
        public void DitheringBerechnen(int Zeile, int Spalte)
        {
            int rundwert = 0;

            // Below 128 the cell becomes black and its value is the error; e.g. 100 gives 100/16 =
            // 6, spread as 42 right, 18 below-left, 30 below and 6 below-right.
            if (DitheringArray[Zeile,Spalte] < 128)
            {                
                rundwert = DitheringArray[Zeile, Spalte] / 16;
                DitheringArray[Zeile, Spalte] = 0;

            }
            else
            {
                // At 128 or more the cell becomes white and the error is negative; e.g. 200 gives
                // -55/16, truncated toward zero to -3.
                rundwert = (DitheringArray[Zeile, Spalte] - 255) / 16;
                DitheringArray[Zeile, Spalte] = 1;
            }

            //                       1  2 3
            //einen in jede Richtung 4  5 6
            //                       7  8 9
        
            bool unten = Zeile + 1 < DitheringArray.GetLength(0);
            bool rechts = Spalte + 1 < DitheringArray.GetLength(1);
            // Each bounds check drops the share that would fall outside the array, so error at the
            // edges is lost.
            if (unten && Spalte > 0)
                DitheringArray[Zeile + 1, Spalte - 1] += rundwert * 3;
                
            if (unten)
                DitheringArray[Zeile + 1, Spalte] += rundwert * 5;
               
            if (unten && rechts)
                DitheringArray[Zeile + 1, Spalte + 1] += rundwert;
                
            if (rechts)
                DitheringArray[Zeile, Spalte + 1] += rundwert * 7;

        }//dither
    }
}
