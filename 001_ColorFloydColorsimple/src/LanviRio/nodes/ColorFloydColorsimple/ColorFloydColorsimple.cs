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
		ISpread<RGBAColor> FColorIn;
		[Input("Width", DefaultValue=64)]
		IDiffSpread<int> FWidthIn;
		[Input("Height", DefaultValue=64)]
		IDiffSpread<int> FHeightIn;


        [Output("Output")]
		ISpread<RGBAColor> FColorOut;
		
		[Import()]
		ILogger FLogger;
		
		#endregion fields & pins
        public double[,] DitheringArray;
        public double[,] Grey;
		//called when data for any output pin is requested
		public void Evaluate(int SpreadMax)
		{
			FColorOut.SliceCount = SpreadMax;
			
            // Only the first slice of Height and Width is read.
            int Height = FHeightIn[0];
            int Width = FWidthIn[0];

            //Arrays initializiert mit der Höhe und Breite des Imput Rasters
            DitheringArray = new double[Height, Width];
            Grey = new double[Height, Width];
		
			//loop for canvas width
			for (int width = 0; width < Width; width++)
			{
				//loop for canvas height
				for (int height = 0; height < Height; height++)
				{
                    //Grauwerte der Input-Farben berechnen
                    RGBAColor inputColor = FColorIn[(height * Width) + width];

                    double inputRot = inputColor.R;
                    double inputGruen = inputColor.G;
                    double inputBlau = inputColor.B;
                    Grey[height, width] = GrauBerechnen(inputRot, inputGruen, inputBlau);

                }//for (int height = 0; height < Height; height++)
            }//for (int width = 0; width < Width; width++)

            //loop for canvas width
            for (int width = 0; width < Width; width++)
            {
                //loop for canvas height
                for (int height = 0; height < Height; height++)
                {           
                     DitheringArray[height, width] = Math.Round(Grey[height, width]); //Hier wird gerundet 
                     // Pixels are stored row by row at index height * Width + width, the same as
                     // the input. With Width 64, row 2, column 3 is slice 131. R, G and B get the
                     // same grey, with alpha fixed at 1.
                     FColorOut[(height * Width) + width] = new RGBAColor(DitheringArray[height, width], DitheringArray[height, width], DitheringArray[height, width], 1);
                     double restfehler = Grey[height, width] - Math.Round(Grey[height, width]);
                     Grey[height, (width + 1) % Width] += 0 * restfehler; // hier wird der Restfehler verteilt an den rechten Nachbarn
                }
            }
          
            }

        public double GrauBerechnen(double rot, double gruen, double blau)
        {
            // The weights 0.299, 0.587 and 0.114 add up to 1, so the grey value stays within the
            // input range. Math.Round rounds halves to even, so 0.5 gives 0. For example, pure red
            // (1, 0, 0) gives 0.299, which rounds to 0.
            return (Math.Round((rot * 0.299) + (gruen * 0.587) + (blau * 0.114)));
        }       
    }   
}
