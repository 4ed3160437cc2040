/*
 * Turns a spread of colors, read as a row-major image sized by the first Width and Height slices,
 * into opaque pure black or white pixels by thresholding each pixel's weighted grey value.
 * Evaluate walks every pixel, gets the 0-or-1 level from GrauBerechnen, keeps it in DitheringArray
 * and writes it to the same slice index of the output.
 */
using System.ComponentModel.Composition;

using VVVV.PluginInterfaces.V2;
using VVVV.Utils.VColor;
using VVVV.Core.Logging;
using VVVV.Utils.VMath;


namespace VVVV.Nodes
{
	[PluginInfo(Name = "FloydColorsimple",
	            Category = "Color",
	            Help = "Basic template with one color in/out",
	            Tags = "")]
	public class ColorFloydColorsimpleNode : IPluginEvaluate
	{
		#region pins
		#pragma warning disable 0649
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
		#pragma warning restore
		
		public double[,] DitheringArray; 
		
		#endregion pins
		//called when data for any output pin is requested
		public void Evaluate(int SpreadMax)
		{
			FColorOut.SliceCount = SpreadMax;
			
			int    maxheight = FHeightIn[0];
			int    maxwidth  = FWidthIn[0];
			
			
				
				//XY-Schleife geht los
				DitheringArray = new double[maxheight, maxwidth];
				int x = 0;
				int y = 0;
				
				double rot = 0.0;
				double gruen = 0.0;
				double blau = 0.0;
				
				//X Schleife
				for (x = 0; x < maxwidth; x++) 					
					
					{
						//Y Schleife
						for (y = 0; y < maxheight; y++)
							
							{
							// Pixel (x, y) sits at slice y*width+x, so with width 64 the pixel (3,
							// 2) is slice 131.
							RGBAColor PixelFarbe = FColorIn[y * maxwidth + x];
							rot = PixelFarbe.R;
							gruen = PixelFarbe.G;
							blau = PixelFarbe.B;
							DitheringArray[y, x] = GrauBerechnen(rot,gruen,blau);
							FColorOut[y * maxwidth + x] = new RGBAColor(DitheringArray[y, x], DitheringArray[y, x], DitheringArray[y, x], 1);
						}
					}
		}
		
		//Funktionen
		public double GrauBerechnen (double rot, double gruen, double blau) 	{
			
					double greyvalue = rot*0.299+gruen*0.587+blau*0.114; 	//Grauwert berechnen

			// The weights are the Rec. 601 luma coefficients and sum to 1, so pure red gives
			// 0.299, which is below 0.5 and turns black.
			if (greyvalue < 0.5) 
			{
				return 0.0; 
			}
			
			else
			{
				return 1.0;
			}

		}
	}
}
