/*
 * Turns each incoming color into pure black or white by thresholding its weighted luminance, then
 * lays these values row-major into a height-by-width grid and outputs each cell as an opaque grey
 * color. Evaluate fills Grey through GrauBerechnen, then walks the grid, rebuilding both arrays on
 * every call.
 */
using System;
using System.ComponentModel.Composition;

using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Core.Logging;

using VVVV.Utils.VColor;
using VVVV.Utils.VMath;
using VVVV.Utils.VImage;

//the vvvv node namespace
namespace VVVV.Nodes
{
	[PluginInfo(Name="FloydColorsimple", Category="Color", Help="Basic template with one color in/out", Tags="")]
	public class ColorFloydColorsimpleNode : IPluginEvaluate
	{
		#region fields & pins
		[Input("Input")]
		ISpread<RGBAColor>  FColorIn;
		
		[Input("Width",DefaultValue=64)]
		IDiffSpread<int>  FWidthIn;
		
		[Input("Height",DefaultValue=64)]
		IDiffSpread<int>  FHeightIn;
		
		[Output("Output")]
		ISpread<RGBAColor>  FColorOut;

		[Import()]
		ILogger FLogger;
		#endregion fields & pins

		public double[,] DitheringArray;
		public double[] Grey;
		
		//called when data for any output pin is requested
		public void Evaluate(int SpreadMax)
		{
			FColorOut.SliceCount = SpreadMax;
			int _height = FHeightIn[0];
			int _width = FWidthIn[0];

			DitheringArray = new double[_height,_width]; 
			// Sized to cover the whole grid even when fewer slices arrive; cells past SpreadMax
			// keep their default 0 and come out black.
			Grey = new double[Math.Max(SpreadMax, _height * _width)];
			int _ColumnCounter = 0;
			int _RowCounter = 0;
			
			for (int i=0; i<SpreadMax; i++)
			{
				RGBAColor c=FColorIn[i];
				
				Grey[i] = GrauBerechnen(c.R,c.G,c.B);
			}
			
			for(_ColumnCounter = 0; _ColumnCounter < _width; _ColumnCounter ++)
			{
				for(_RowCounter = 0; _RowCounter < _height; _RowCounter ++)
				{
					// The index row*width+column reads the input row-major, so row 1, column 2
					// with width 64 reads slice 66.
					DitheringArray[_RowCounter,_ColumnCounter] = Math.Round(Grey[_RowCounter * _width + _ColumnCounter]);
					FColorOut[_RowCounter * _width + _ColumnCounter] = new RGBAColor(DitheringArray[_RowCounter,_ColumnCounter], DitheringArray[_RowCounter,_ColumnCounter], DitheringArray[_RowCounter,_ColumnCounter], 1);
				}
			}
		}
		
		public double GrauBerechnen(double rot, double gruen, double blau)
	    {
			// The weights sum to 1, so white gives 1.0, while pure red gives 0.299, falls below
			// 0.5 and returns 0.
			double _GrauBer = rot*0.299+gruen*0.587+blau*0.114;
			if(_GrauBer < 0.5)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
	}
}
