/*
 * Converts a grid of input colours to black-and-white with Floyd–Steinberg style error diffusion.
 * Evaluate reads Width and Height from their first slices and averages each input colour into a
 * grey value in DitheringArray. It then thresholds every cell in row-major order through
 * DitheringBerechnen and writes the result back as black or white colours.
 */
#region usings
using System.ComponentModel.Composition;

using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Utils.VColor;
using VVVV.Utils.VMath;
using VVVV.Core.Logging;
#endregion usings
using System.Drawing;
 

namespace VVVV.Nodes
{
	#region PluginInfo
	[PluginInfo(Name = "FloydColor", 
	            Category = "Color", 
	            Help = "Basic template with one color in/out", 
	            Tags = "")]
	#endregion PluginInfo
	public class ColorFloydColorNode: IPluginEvaluate
	{
		#region fields & pins
		[Input("Input")]
		ISpread<RGBAColor> FInput;

		[Input("Width", DefaultValue = 64)]
		IDiffSpread<int> FWidthIn;
		
		[Input("Height", DefaultValue = 64)]
		IDiffSpread<int> FHeightIn;

		[Output("Output")]
		ISpread<RGBAColor> FOutput;

		[Import()]
		private ILogger FLogger;
		#endregion fields & pins
		public int[,] DitheringArray;
		public void Evaluate(int SpreadMax)
		{
			FOutput.SliceCount = SpreadMax;
			int Height = FHeightIn[0];
			int Width = FWidthIn[0];
			// Holds grey values 0–255 indexed [row, column], then 0 or 1 once dithered.
			DitheringArray = new int[Height, Width];
			int x = 0;
			int y = 0;
			System.Drawing.Image ImageFromDithering = new Bitmap(width: Width,height: Height);

			for (y = 0; y < Height; y++)
			{
				for (x = 0; x < Width; x++)
				{
					// Input slices are read row-major, so slice y*Width+x is cell (y, x).
					Color Farbe = FInput[y * Width + x].Color;
					DitheringArray[y, x] = GrauBerechnen(Farbe.R, Farbe.G, Farbe.B);
				}
			}

			// The order matters because each cell pushes error only rightward and into the next
			// row, so every cell is complete before it is thresholded.
			for (y = 0; y < Height; y++)
			{
				for (x = 0; x < Width; x++)
				{
					DitheringBerechnen(y, x);
				}
			}

			for (y = 0; y < Height; y++)
			{
				for (x = 0; x < Width; x++)
				{
					int Grau = DitheringArray[y, x] == 0 ? 0 : 255;
					FOutput[y * Width + x] = (RGBAColor)Color.FromArgb(Grau, Grau, Grau);
				}
			}
		}
		public int GrauBerechnen(int rot, int gruen, int blau)
		{
			// Integer average, so (255, 0, 0) gives 85.
			return (rot + gruen + blau) / 3;
			
		}
		public void DitheringBerechnen(int Zeile, int Spalte)
		{
			int err = 0;

			if (DitheringArray[Zeile, Spalte] < 128)
			{
				err = DitheringArray[Zeile, Spalte] / 16;
				DitheringArray[Zeile , Spalte ] = 0;
			}
			else
			{
				// Error is divided before weighting, so 200 gives -55/16 = -3 and the right
				// neighbour gets -21.
				err = (DitheringArray[Zeile, Spalte] - 255) / 16;
				DitheringArray[Zeile , Spalte ] = 1;
			}
			bool Unten = Zeile + 1 < DitheringArray.GetLength(0);
			bool Rechts = Spalte + 1 < DitheringArray.GetLength(1);
			// The weights are 3, 5, 1 and 7 sixteenths, and edge cells drop the shares that fall
			// outside the grid.
			if (Unten && Spalte > 0)
				DitheringArray[Zeile + 1, Spalte - 1] = DitheringArray[Zeile + 1, Spalte - 1] + (err * 3);
			if (Unten)
				DitheringArray[Zeile + 1, Spalte] = DitheringArray[Zeile + 1, Spalte] + (err * 5);
			if (Unten && Rechts)
				DitheringArray[Zeile + 1, Spalte + 1] = DitheringArray[Zeile + 1, Spalte + 1] + err;
			if (Rechts)
				DitheringArray[ Zeile, Spalte + 1] = DitheringArray[ Zeile, Spalte + 1] + (err * 7);
		}
	}
}
