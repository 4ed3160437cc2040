/*
 * Converts a spread of colours, read as a Height by Width grid stored row by row, into greys whose
 * level is each pixel's rounded luma, written out with alpha 1. Only the first Width and Height
 * slices are used, and DitheringArray is reallocated each evaluation to hold the rounded values.
 */
using System;
using System.ComponentModel.Composition;

using VVVV.Core.Logging;
using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Utils.VColor;
using VVVV.Utils.VMath;
using VVVV.Utils.VSpreads;

//use what you need
using VVVV.Utils.VImage;
using VVVV.Core;

namespace VVVV.Nodes
{
	[PluginInfo(Name = "FloydColorsimple", Category = "Color", Help = "Basic template with one color in/out", Tags = "")]
	public class ColorFloydColorsimpleNode : IPluginEvaluate
	{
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
		
		public double[,] DitheringArray;
		public double[] Grey;
		
	
		//called when data for any output pin is requested
		public void Evaluate(int SpreadMax)
		{
			FColorOut.SliceCount = SpreadMax;
			
			int iRow=FHeightIn[0];
			int iColumn=FWidthIn[0];
			
			DitheringArray = new double[iRow,iColumn];
			int i=0;
			int j=0;
			double r = 0;
			double g = 0;
			double b = 0;
 			
			for(i=0; i<iColumn; i++)
			{
				
				for(j=0;j<iRow;j++)
				{
		            // Row j, column i maps to slice j*Width+i, so with Width 64 the pixel at row
		            // 2, column 5 is slice 133.
		            RGBAColor PixelIn = FColorIn[j*iColumn+i];

 					r = PixelIn.R;
					g = PixelIn.G;
					b = PixelIn.B;
					
				
					double Y=Math.Round(GrauBerechnen(r, g,b));
						
					DitheringArray[j,i]=Y;
					FColorOut[j*iColumn+i] = new RGBAColor(DitheringArray[j,i], DitheringArray[j,i], DitheringArray[j,i], 1);
					
				}
			}
	   	}
	   	
	   	
	    public double GrauBerechnen(double rot, double gruen, double blau)
    	{

    		// Weighted luma rounded to a whole number; for example 0.6, 0.5, 0.2 gives 0.4957,
    		// which rounds to 0.
    		return (Math.Round((rot*0.299+gruen*0.587+blau*0.114),0));
		}
	   	
	}
}
