/*
 * Holds one line on the same 14-by-3 plus 2-by-4 grid, where each row is set to a single column.
 * It converts that line between the grid, a 16-character string of signs, and a mixed-radix
 * integer shown as 8 digits. The Pulsar and Pulsar15 overloads mark one column of a row and clear
 * the rest of it. The overloads that take a Button matrix also paint the matching Xamarin.Forms
 * buttons, semi-transparent red for the chosen cell and transparent for the others. GetFromString
 * reverses ACombinacion, GetFromInt reverses ToInt, and GetFromStringAndPosition decodes one
 * 8-digit block of a longer string.
 */
using Xamarin.Forms;

namespace Peldenix
{
    public class Simple
    {
        const int NUM_MAX_COLUMNAS = 1024;
        bool[,] SimpleMat = new bool[14, 3];
        bool[,] SimpleMat15 = new bool[2, 4];
        /// <summary>
        /// Leaves every cell unmarked, so NumCombinaciones returns 0 and Correcta fails until every
        /// row has been set.
        /// </summary>
        public Simple()
        {
            for (int i = 0; i < 14; i++)
            {
                for (int j = 0; j < 3; j++)
                    SimpleMat[i, j] = false;
                SimpleMat[i, 0] = false;
            }
            for (int x = 0; x < 2; x++)
            {
                for (int j = 0; j < 4; j++)
                    SimpleMat15[x, j] = false;
                SimpleMat15[x, 0] = false;
            }
        }
        /// <summary>
        /// Same checks as a multiple grid, but the total must be exactly 1, which forces exactly
        /// one mark in every main row.
        /// </summary>
        public bool Correcta()
        {
            //comprueba que esta bien rellenado
            int cont;
            for (int i = 0; i < 14; i++)
            {
                cont = 0;
                for (int j = 0; j < 3; j++)
                {
                    if (SimpleMat[i, j])
                        cont += 1;
                }
                if (cont == 0)
                    return false;
            }
            for (int x = 0; x < 2; x++)
            {
                cont = 0;
                for (int j = 0; j < 4; j++)
                {
                    if (SimpleMat15[x, j])
                        cont += 1;
                }
                if (cont != 1)
                    return false;
            }
            return NumCombinaciones() == 1;
        }
        /// <summary>
        /// Multiplies the marks per main row; a main row with two marks gives 2, which ACombinacion
        /// and Correcta reject.
        /// </summary>
        public int NumCombinaciones()
        {
            //combinaciones que contiene
            int nComb = 1;
            int ncampos;
            for (int i = 0; i < 14; i++)
            {
                ncampos = 0;
                for (int j = 0; j < 3; j++)
                {
                    if (SimpleMat[i, j])
                        ncampos += 1;
                }
                if (ncampos == 0)
                    return 0;
                else
                    nComb *= ncampos;
            }
            for (int x = 0; x < 2; x++)
            {
                ncampos = 0;
                for (int j = 0; j < 4; j++)
                {
                    if (SimpleMat15[x, j])
                        ncampos += 1;
                }
                if (ncampos != 1)
                    return 0;
            }
            return nComb;
        }
        /// <summary>
        /// The id maps as in EstaPulsado, "7" giving row 2 column 1. The button matrix is indexed
        /// with the same row and column as the grid.
        /// </summary>
        public bool Pulsar(string classid, Button[,] botones)
        {
            int i = int.Parse(classid) / 3;
            int j = int.Parse(classid) % 3;
            for (int x = 0; x < 3; x++)
            {
                if (j == x)
                {
                    SimpleMat[i, x] = true;
                    botones[i, x].BackgroundColor = Color.FromRgba(255, 0, 0, 125);
                }
                else
                {
                    SimpleMat[i, x] = false;
                    botones[i, x].BackgroundColor = Color.Transparent;
                }
            }
            return SimpleMat[i, j];
        }
        /// <summary>
        /// Values of pos below 14 select main rows, with '1', 'X' and '2' mapped to columns 0 to 2.
        /// Values 14 and 15 select extra rows, with '0', '1', '2' and 'M' mapped to columns 0 to 3.
        /// An unrecognised character returns before anything changes.
        /// </summary>
        public void Pulsar(int pos, char c, Button[,] botones)
        {
            //i==posicion del 0 al 13 y 14.1 o 14.2
            //j es columna
            int j = -1;
            int numcols = 3;
            if (pos < 14)
            {
                if (c == '1')
                    j = 0;
                if (c == 'X')
                    j = 1;
                if (c == '2')
                    j = 2;
                if (j == -1)
                    return;
            }
            else
            {
                numcols = 4;
                if (c == '0')
                    j = 0;
                if (c == '1')
                    j = 1;
                if (c == '2')
                    j = 2;
                if (c == 'M')
                    j = 3;
                if (j == -1)
                    return;
            }
            for (int x = 0; x < numcols; x++)
            {
                if (pos < 14)
                    SimpleMat[pos, x] = (j == x);
                else
                    SimpleMat15[pos - 14, x] = (j == x);
                // The buttons use pos directly, so the extra rows occupy rows 14 and 15 of the
                // button matrix while the grid uses pos - 14.
                if (j == x)
                    botones[pos, x].BackgroundColor = Color.FromRgba(255, 0, 0, 125);
                else
                    botones[pos, x].BackgroundColor = Color.Transparent;
            }
        }
        /// <summary>
        /// Grid-only variant for main rows; pos must be 0 to 13.
        /// </summary>
        public void Pulsar(int pos, char c)
        {
            //i==posicion del 0 al 13 y 14.1 o 14.2
            //j es columna
            int j = -1;
            if (c == '1')
                j = 0;
            if (c == 'X')
                j = 1;
            if (c == '2')
                j = 2;
            if (j == -1)
                return;
            for (int x = 0; x < 3; x++)
            {
                SimpleMat[pos, x] = (j == x);
            }
        }
        /// <summary>
        /// Grid-only variant for extra rows; pos must be 14 or 15.
        /// </summary>
        public void Pulsar15(int pos, char c)
        {
            //i==posicion del 0 al 13 y 14.1 o 14.2
            //j es columna
            int j = -1;
            if (c == '0')
                j = 0;
            if (c == '1')
                j = 1;
            if (c == '2')
                j = 2;
            if (c == 'M')
                j = 3;
            if (j == -1)
                return;
            for (int x = 0; x < 4; x++)
            {
                SimpleMat15[pos - 14, x] = (j == x);
            }
        }
        /// <summary>
        /// Expects 14 signs from '1', 'X' and '2' followed by 2 from '0', '1', '2' and 'M', the
        /// same form ACombinacion returns. Positions holding any other character keep their
        /// previous marks. A string shorter than 16 throws IndexOutOfRangeException.
        /// </summary>
        public void GetFromString(string s)
        {
            for (int i = 0; i < 14; i++)
                Pulsar(i, s[i]);
            for (int i = 14; i < 16; i++)
                Pulsar15(i, s[i]);
        }
        public bool EstaPulsado(string classid)
        {
            int i = int.Parse(classid) / 3;
            int j = int.Parse(classid) % 3;
            return SimpleMat[i, j];
        }
        public bool EstaPulsado(int i, int j)
        {
            return SimpleMat[i, j];
        }
        public bool EstaPulsado15(string classid)
        {
            int i = int.Parse(classid) / 4 - 14;
            int j = int.Parse(classid) % 4;
            return SimpleMat15[i, j];
        }
        public bool EstaPulsado15(int i, int j)
        {
            return SimpleMat15[i - 14, j];
        }
        /// <summary>
        /// Ids run from 56 to 63 as in EstaPulsado15, and the painted buttons are in rows i + 14.
        /// </summary>
        public bool Pulsar15(string classid, Button[,] botones)
        {
            int i = int.Parse(classid) / 4 - 14;
            int j = int.Parse(classid) % 4;
            for (int x = 0; x < 4; x++)
            {
                if (j == x)
                {
                    SimpleMat15[i, x] = true;
                    botones[i + 14, x].BackgroundColor = Color.FromRgba(255, 0, 0, 125);
                }
                else
                {
                    SimpleMat15[i, x] = false;
                    botones[i + 14, x].BackgroundColor = Color.Transparent;
                }
            }
            return SimpleMat15[i, j];
        }
        /// <summary>
        /// Returns null unless every row has exactly one mark.
        /// </summary>
        public string ACombinacion()
        {
            if (NumCombinaciones() != 1)
                return null;
            return GeneraCombinaciones("", 0);
        }
        /// <summary>
        /// Follows only the first marked column in each main row, so it builds at most one
        /// 16-character string, such as "1X2" continued to 14 signs and then "0M". It returns null
        /// when an extra row makes the length differ from 16.
        /// </summary>
        public string GeneraCombinaciones(string cad, int p)
        {
            if (p == 14)
            {
                for (int x = 0; x < 2; x++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (SimpleMat15[x, j] && j == 0)
                            cad += "0";
                        if (SimpleMat15[x, j] && j == 1)
                            cad += "1";
                        if (SimpleMat15[x, j] && j == 2)
                            cad += "2";
                        if (SimpleMat15[x, j] && j == 3)
                            cad += "M";
                    }
                }
                if (cad.Length == 14 + 2)
                    return cad;
                else
                    return null;
            }
            else
            {
                for (int j = 0; j < 3; j++)
                {
                    if (SimpleMat[p, j])
                    {
                        //pulsada en la posicio p
                        if (j == 0)
                            return GeneraCombinaciones(cad + '1', p + 1);
                        if (j == 1)
                            return GeneraCombinaciones(cad + 'X', p + 1);
                        if (j == 2)
                            return GeneraCombinaciones(cad + '2', p + 1);
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Mixed-radix encoding of the marked column indexes. The main rows are base-3 digits, row
        /// 0 being least significant. The extra rows follow as base-4 digits weighted 3^14 =
        /// 4782969 and 4*4782969. Example: row 0 'X' and row 1 '2', with every other row at column
        /// 0, gives 1 + 2*3 = 7. The largest value is 3^14*16 - 1 = 76527503, which fits in 8
        /// digits.
        /// </summary>
        public int ToInt()
        {
            int res = 0;
            int basep = 1;
            for (int i = 0; i < 14; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (SimpleMat[i, j])
                        res += basep * j;
                }
                basep *= 3;
            }
            for (int x = 0; x < 2; x++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (SimpleMat15[x, j])
                        res += basep * j;
                }
                basep *= 4;
            }
            return res;
        }
        /// <summary>
        /// Reverses ToInt by taking remainders from the least significant digit upward, marking
        /// exactly one column per row. A negative x gives negative remainders, which match no
        /// column and leave rows unmarked.
        /// </summary>
        public void GetFromInt(int x)
        {
            for (int i = 0; i < 14; i++)
            {
                for (int j = 0; j < 3; j++)
                    SimpleMat[i, j] = (x % 3 == j);
                x /= 3;
            }
            for (int xx = 0; xx < 2; xx++)
            {
                for (int j = 0; j < 4; j++)
                    SimpleMat15[xx, j] = (x % 4 == j);
                x /= 4;
            }
        }
        /// <summary>
        /// ToInt never exceeds 76527503, so a width of 8 digits holds every line.
        /// </summary>
        public string StringOfInts()
        {
            return DatosGlobales.AFormatoCeros(ToInt(), 8);
        }
        public string StringOfInts(string cadena)
        {
            GetFromString(cadena);
            return DatosGlobales.AFormatoCeros(ToInt(), 8);
        }
        /// <summary>
        /// The string is read as consecutive 8-digit blocks, so posicion 2 reads characters 16 to
        /// 23 and needs a length of at least 24. When the string is shorter, the grid is left
        /// unchanged.
        /// </summary>
        public void GetFromStringAndPosition(string cadena, int posicion)
        {
            if (cadena.Length >= (posicion + 1) * 8)//en caso de que sea tipo E8
            {
                int aux = int.Parse(cadena.Substring(posicion * 8, 8));
                GetFromInt(aux);
            }
        }
    }

}
