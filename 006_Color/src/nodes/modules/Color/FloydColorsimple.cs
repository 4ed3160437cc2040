/*
 * Turns each input color into a black or white pixel by rounding its eye-weighted grey value.
 * Slices are laid out as a width-by-height grid, read row by row. Evaluate fills the Grey buffer
 * for every slice, then walks the grid column by column, writing each rounded grey to all three
 * output channels with full alpha.
 */
#region using

using System;
using System.ComponentModel.Composition;

using VVVV.Core.Logging;
using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Utils.VColor;

#endregion using

namespace VVVV.Nodes
{
	#region PluginInfo
	[PluginInfo(Name = "FloydColorsimple", 
	            Category = "Color", 
	            Help = "Basic template with one color in/out", 
	            Tags = "")]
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
		#endregion fields & pins

		/// <summary>
		/// Reallocated on every Evaluate with the current Height and Width, indexed [row, col].
		/// </summary>
		public double[,] DitheringArray;
		public double[] Grey;
		
		//called when data for any output pin is requested
		public void Evaluate(int SpreadMax)
		{
			FColorOut.SliceCount = SpreadMax;
			
			//Variables
			int height = FHeightIn[0];
			int width = FWidthIn[0];
			DitheringArray = new double[height, width];

			int col = 0;
			int row = 0;

			double rot = 0;
			double gruen = 0;
			double blau = 0;

			int index = 0;

			// Kept between calls and regrown only when too short.
			if (Grey == null || Grey.Length < SpreadMax)
				Grey = new double[SpreadMax];

			for (index = 0; index < SpreadMax; index++)
			{
				//Multiply each color to the corresponding color weight (Human Eye principle)
				
				RGBAColor ARGB = FColorIn[index];
				Grey[index] = GrauBerechnen(ARGB.R, ARGB.G, ARGB.B);
			}

			for (col = 0; col < width; col++)
			{
				for (row = 0; row < height; row++)
				{
					// Row-major slice index: width 64, row 2, col 3 reads slice 131.
					RGBAColor value = FColorIn[row * width + col];

					rot = value.R;
					gruen = value.G;
					blau = value.B;
					DitheringArray[row, col] = GrauBerechnen(rot, gruen, blau);
					FColorOut[row * width + col] = new RGBAColor(DitheringArray[row, col], DitheringArray[row, col], DitheringArray[row, col], 1);

				}
			}
		}

		public double GrauBerechnen(double rot, double gruen, double blau)
		{
			// Weights sum to 1, so channels in 0..1 round to 0 or 1: pure green (0.587) gives 1,
			// pure red (0.299) gives 0, and exactly 0.5 gives 0 under default to-even rounding.
			return Math.Round(rot * 0.299 + gruen * 0.587 + blau * 0.114);
		}
	}
}
