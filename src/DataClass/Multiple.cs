/*
 * Models a grid of 14 rows with three columns and two extra rows with four columns, stored as two
 * boolean matrices in which a row may carry several marks. It round-trips through a fixed
 * 57-character string: 42 main flags, then 8 extra flags as '0'/'1', then Jornada as 3 digits and
 * Temporada as 4. Cells are toggled and read through numeric ids. NumCombinaciones multiplies the
 * mark counts of the main rows, and Correcta and ACombinaciones both check that product against
 * the 1024 cap. As a result, ACombinaciones yields exactly as many 16-character lines as
 * NumCombinaciones reports.
 */
using System.Collections.Generic;

namespace Peldenix
{
    public class Multiple
    {
        /// <summary>
        /// Upper bound on the product from NumCombinaciones that Correcta accepts and
        /// ACombinaciones will expand.
        /// </summary>
        const int NUM_MAX_COLUMNAS = 1024;
        public int Jornada { get; set; }
        public int Temporada { get; set; }
        public bool[,] MultipleMat { get; set; }
        public bool[,] MultipleMat15 { get; set; }
        /// <summary>
        /// Starts with only the first column marked in every row, so NumCombinaciones returns 1 and
        /// Correcta holds.
        /// </summary>
        public Multiple()
        {
            Jornada = 0;
            Temporada = 0;
            MultipleMat = new bool[14, 3];
            MultipleMat15 = new bool[2, 4];
            Inicializar();
        }
        /// <summary>
        /// Reads the layout written by ToString; a null or empty string falls back to the default
        /// marks.
        /// </summary>
        public Multiple(string cad)
        {
            Jornada = 0;
            Temporada = 0;
            MultipleMat = new bool[14, 3];
            MultipleMat15 = new bool[2, 4];
            if (string.IsNullOrEmpty(cad))
                Inicializar();
            else
            {
                // Characters 0 to 41 hold the main grid row by row, so row 2 column 1 comes from
                // index 2*3+1 = 7.
                for (int i = 0; i < 14; i++)
                {
                    for (int j = 0; j < 3; j++)
                        MultipleMat[i, j] = cad[i * 3 + j] == '1';
                }
                // Characters 42 to 49 hold the two extra rows of four, so extra row 1 column 3
                // comes from index 42+4+3 = 49.
                for (int x = 0; x < 2; x++)
                {
                    for (int j = 0; j < 4; j++)
                        MultipleMat15[x, j] = cad[14 * 3 + x * 4 + j] == '1';
                }
                // Jornada and Temporada are read only when the string is long enough, so a
                // 50-character string leaves both at 0.
                if (cad.Length >= 53)
                    Jornada = int.Parse(cad.Substring(50, 3));
                if (cad.Length >= 57)
                    Temporada = int.Parse(cad.Substring(53, 4));
            }
        }
        /// <summary>
        /// Clears both matrices and then marks column 0 of every row, giving exactly one mark per
        /// row.
        /// </summary>
        void Inicializar()
        {
            for (int i = 0; i < 14; i++)
            {
                for (int j = 0; j < 3; j++)
                    MultipleMat[i, j] = false;
                MultipleMat[i, 0] = true;
            }
            for (int x = 0; x < 2; x++)
            {
                for (int j = 0; j < 4; j++)
                    MultipleMat15[x, j] = false;
                MultipleMat15[x, 0] = true;
            }
        }
        /// <summary>
        /// Writes 42 + 8 flag characters, then D3 and D4 zero-padding, so Jornada 5 and Temporada
        /// 2023 end the string with "0052023". The total is 57 characters, which is the length the
        /// string constructor needs to read both numbers.
        /// </summary>
        public override string ToString()
        {
            string cad = "";
            for (int i = 0; i < 14; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (MultipleMat[i, j])
                        cad += "1";
                    else
                        cad += "0";
                }
            }
            for (int x = 0; x < 2; x++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (MultipleMat15[x, j])
                        cad += "1";
                    else
                        cad += "0";
                }
            }
            cad += Jornada.ToString("D3");
            cad += Temporada.ToString("D4");
            return cad;
        }
        /// <summary>
        /// Requires at least one mark in every main row, exactly one in each extra row, and a
        /// combination count no greater than NUM_MAX_COLUMNAS.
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
                    if (MultipleMat[i, j])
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
                    if (MultipleMat15[x, j])
                        cont += 1;
                }
                if (cont != 1)
                    return false;
            }
            return NumCombinaciones() <= NUM_MAX_COLUMNAS;
        }
        /// <summary>
        /// Multiplies the marks per main row. With two rows marked twice, one row marked three
        /// times and the rest once, the result is 2*2*3 = 12. It returns 0 when a main row is empty
        /// or an extra row does not have exactly one mark.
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
                    if (MultipleMat[i, j])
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
                    if (MultipleMat15[x, j])
                        ncampos += 1;
                }
                if (ncampos != 1)
                    return 0;
            }
            return nComb;
        }
        /// <summary>
        /// The id is a decimal cell index over the main grid, so "7" gives row 7/3 = 2 and column
        /// 7%3 = 1. The cell is toggled and its new state returned.
        /// </summary>
        public bool Pulsar(string classid)
        {
            int i = int.Parse(classid) / 3;
            int j = int.Parse(classid) % 3;
            MultipleMat[i, j] = !MultipleMat[i, j];
            return MultipleMat[i, j];
        }
        public bool EstaPulsado(string classid)
        {
            int i = int.Parse(classid) / 3;
            int j = int.Parse(classid) % 3;
            return MultipleMat[i, j];
        }
        public bool EstaPulsado(int i, int j)
        {
            return MultipleMat[i, j];
        }
        /// <summary>
        /// Extra-row ids continue the numbering in blocks of four starting at 56, so "57" gives row
        /// 57/4-14 = 0 and column 1.
        /// </summary>
        public bool EstaPulsado15(string classid)
        {
            int i = int.Parse(classid) / 4 - 14;
            int j = int.Parse(classid) % 4;
            return MultipleMat15[i, j];
        }
        /// <summary>
        /// Here i is the combined row number, 14 or 15, not the index into MultipleMat15.
        /// </summary>
        public bool EstaPulsado15(int i, int j)
        {
            return MultipleMat15[i - 14, j];
        }
        public bool Pulsar15(string classid)
        {
            int i = int.Parse(classid) / 4 - 14;
            int j = int.Parse(classid) % 4;
            MultipleMat15[i, j] = !MultipleMat15[i, j];
            return MultipleMat15[i, j];
        }
        
        /// <summary>
        /// Returns null rather than an empty list when the grid has no valid combination or exceeds
        /// the cap.
        /// </summary>
        public List<string> ACombinaciones()
        {
            List<string> combs = new List<string>();
            if (NumCombinaciones() == 0 || NumCombinaciones() > NUM_MAX_COLUMNAS)
                return null;
            GeneraCombinaciones("", combs, 0);
            return combs;
        }

        /// <summary>
        /// Here p is the next main row to expand. Each marked column in row p spawns a branch that
        /// appends '1', 'X' or '2'. At p == 14 every marked extra cell appends '0', '1', '2' or
        /// 'M'. The length check keeps only 16-character results, which requires exactly one mark
        /// per extra row. A grid counted as 12 therefore adds 12 strings.
        /// </summary>
        public void GeneraCombinaciones(string cad, List<string> listaCombs, int p)
        {
            if (p == 14)
            {
                for (int x = 0; x < 2; x++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (MultipleMat15[x, j] && j == 0)
                            cad += "0";
                        if (MultipleMat15[x, j] && j == 1)
                            cad += "1";
                        if (MultipleMat15[x, j] && j == 2)
                            cad += "2";
                        if (MultipleMat15[x, j] && j == 3)
                            cad += "M";
                    }
                }
                if (cad.Length == 14 + 2)
                    listaCombs.Add(cad);
            }
            else
            {
                for (int j = 0; j < 3; j++)
                {
                    if (MultipleMat[p, j])
                    {
                        //pulsada en la posicio p
                        if (j == 0)
                            GeneraCombinaciones(cad + "1", listaCombs, p + 1);
                        if (j == 1)
                            GeneraCombinaciones(cad + "X", listaCombs, p + 1);
                        if (j == 2)
                            GeneraCombinaciones(cad + "2", listaCombs, p + 1);
                    }
                }
            }
        }
    }

}
