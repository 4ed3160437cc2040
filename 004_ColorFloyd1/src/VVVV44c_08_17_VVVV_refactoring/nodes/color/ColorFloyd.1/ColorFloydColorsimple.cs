/*
 * Turns each input color into pure black or white by thresholding its weighted luminance at 0.5,
 * and lays the results out as a Height by Width grid. Evaluate first fills Grey from the input
 * slices through GrauBerechnen. It then walks the grid column by column, stores each value in
 * DitheringArray and writes it as an opaque grey to output slice k * w + j. Both arrays are
 * rebuilt on every call.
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

        public double[,] DitheringArray;
        public double[] Grey;


        //called when data for any output pin is requested
        public void Evaluate(int SpreadMax)
        {
            FColorOut.SliceCount = SpreadMax;

            // Only the first slice of each size pin is read; the grid has h rows of w columns.
            int h = FHeightIn[0];
            int w = FWidthIn[0];

            DitheringArray = new double[h, w];
            // Sized to cover both the input slices and the grid, so grid cells past SpreadMax keep
            // their default 0 (black).
            Grey = new double[Math.Max(SpreadMax, h * w)];

            double r = 0;
            double g = 0;
            double b = 0;

            int i = 0;
            while (i < SpreadMax)
            {
                RGBAColor input_color = FColorIn[i];
                r = input_color.R;
                g = input_color.G;
                b = input_color.B;

                Grey[i] = GrauBerechnen(r, g, b);
                i++;

            }

            for (int j = 0; j < w; ++j)
            {
                for (int k = 0; k < h; ++k)
                {
                    // Grey holds only 0 or 1, so rounding leaves it unchanged; row k, column j
                    // maps to index k * w + j, e.g. k=2, j=3, w=64 gives 131.
                    DitheringArray[k, j] = Math.Round(Grey[(k * w + j)], MidpointRounding.ToEven);
                    FColorOut[k * w + j] = new RGBAColor(DitheringArray[k, j], DitheringArray[k, j], DitheringArray[k, j], 1);
                }
            }
        }

        public double GrauBerechnen(double rot, double gruen, double blau)
        {
            // For example, R=1, G=0, B=0 sums to 0.299 and returns 0, while R=G=B=1 sums to 1.0
            // and returns 1.
            if (((rot * 0.299) + (gruen * 0.587) + (blau * 0.114)) < 0.5)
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
