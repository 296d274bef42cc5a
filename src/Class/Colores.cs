/*
 * Static helpers that turn scores, percentages and result codes into Xamarin.Forms colours.
 * Numeric inputs are mapped onto linear RGB ramps, and the other helpers pick a named colour by
 * comparing a result index, a position and a count in a fixed order of checks.
 */
using Xamarin.Forms;

namespace Peldenix
{
    public static class Colores
    {
        public static Color Rentabilidad(int rent)
        {
            int red = 0;
            int green = 0;
            int blue = 0;
            // From 51 to 100, green rises from 0 to 255 while red stays at 255, so red fades to
            // yellow; for example, 75 gives green 25*510/100 = 127.
            if (rent <= 100 && rent > 50) { red = 255; green = ((rent - 50) * 510 / 100); blue = 0; }
            // Any value of 50 or less, including negatives, is pure red.
            if (rent <= 50) { red = 255; green = 0; blue = 0; }
            // From 101 to 199, the colour moves from yellow towards (0,176,80); for example, 150
            // gives red 128, green 216 and blue 40.
            if (rent > 100 && rent < 200) { red = 255 - ((rent - 100) * 255 / 100); green = 255 - ((rent - 100) * 79 / 100); blue = ((rent - 100) * 80 / 100); }
            if (rent >= 200) { red = 0; green = 176; blue = 80; }
            return Color.FromRgb(red, green, blue);
        }

        public static Color PorcSignosJugados(int colsSigno, int colsTot, int iRes, int pos)
        {
            int red = 0;
            int green = 0;
            int blue = 0;
            // A ratio of 0 gives col4 = 1 and white, and a ratio of 0.9 gives col4 = 0 and
            // (50,150,50); ratios above 0.9 make col4 negative and darken past that green.
            double col4 = (0.9 - ((double)colsSigno / colsTot)) / 0.9;
            red = (int)(50 + (col4 * 205));
            green = (int)(150 + (col4 * 105));
            blue = (int)(50 + (col4 * 205));
            // This check runs after the colour is computed, so a known result at another position
            // always shows white.
            if (iRes > -1 && iRes != pos) { return Color.White; }
            return Color.FromRgb(red, green, blue);
        }

        public static Color PorcBF(int porc)
        {
            int red = 0;
            int green = 0;
            int blue = 0;
            // Same ramp as PorcSignosJugados with a percentage; for example, 45 gives col4 = 0.5
            // and (152,202,152).
            double col4 = (0.9 - (porc / 100d)) / 0.9;
            red = (int)(50 + (col4 * 205));
            green = (int)(150 + (col4 * 105));
            blue = (int)(50 + (col4 * 205));
            return Color.FromRgb(red, green, blue);
        }

        public static Color PorcLAE(int porc)
        {
            int red = 0;
            int green = 0;
            int blue = 0;
            // Grey ramp, from white at 0% down to (150,150,150) at 90%.
            double col4 = (0.9 - (porc / 100d)) / 0.9;
            red = (int)(150 + (col4 * 105));
            green = (int)(150 + (col4 * 105));
            blue = (int)(150 + (col4 * 105));
            return Color.FromRgb(red, green, blue);
        }

        public static Color TextoPorcent(int iRes, int pos)
        {
            if (iRes < 0) { return Color.Black; }
            if (iRes == pos) { return Color.Black; }
            return Color.Gray;
        }

        public static Color ColumnasMaxAc(int iRes, int pos, int nCols)
        {
            // An empty column count wins over every result check.
            if (nCols == 0) { return Color.White; }
            if (iRes < 0) { return Color.LightGreen; }
            if (iRes == pos) { return Color.Green; }
            return Color.Orange;
        }

        public static Color ColumnasMaxAc(int iRes, int iResReal, int pos, int nCols)
        {
            if (nCols == 0) { return Color.White; }
            if (iRes < 0) { return Color.LightGreen; }
            // Checked before the plain match, so a matching position whose result differs from
            // iResReal shows royal blue rather than green.
            if (iRes == pos && iRes != iResReal) { return Color.RoyalBlue; }
            if (iRes == pos) { return Color.Green; }
            if (iRes != iResReal) { return Color.Goldenrod; }
            return Color.Orange;
        }


        public static Color Resultado(int iRes, int iResReal)
        {
            if (iRes < 0) { return Color.Gray; }
            if (iRes == iResReal) { return Color.White; }
            return Color.Silver;
        }

        public static Color AciertosConFallos(int fila, int numAci, int iPartidosJugados)
        {
            if (numAci > 0) { return Color.Orange; }
            if (fila <= iPartidosJugados) { return Color.White; }
            return Color.FromHex("#255192");
        }

        public static Color AciertosSinFallos(int fila, int numAci, int iPartidosJugados)
        {
            // Row 8 with hits gets its own green ahead of the general hit colour.
            if (fila == 8 && numAci > 0) { return Color.Green; }
            if (numAci > 0) { return Color.YellowGreen; }
            if (fila <= iPartidosJugados) { return Color.White; }
            return Color.FromHex("#255192");
        }

        public static Color Elige8Aci(char signo, char res, int aciertos)
        {
            if (signo == res && signo != '-') { return Color.Green; }
            if (signo != res && signo != '-' && res != '-') { return Color.Orange; }
            // '-' marks a missing sign or result; the colour then depends on whether aciertos is
            // under 9, exactly 18, or otherwise.
            if (signo == '-')
            {
                if (aciertos < 9) { return Color.SaddleBrown; }
                if (aciertos == 18) { return Color.FromHex("#255192"); }
                return Color.Gray;
            }
            if (res == '-')
            {
                if (aciertos < 9) { return Color.LightGray; }
                return Color.YellowGreen;
            }
            return Color.Gray;
        }

    }
}
