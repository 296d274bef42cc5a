/*
 * Stores home and away goals for 15 matches, with -1 marking a match that has no score yet, and
 * formats them as text.
 */
using System;

namespace Peldenix
{
	public class ResultadosParciales
	{
		public string CombGanadoraParcial;
        public string CombGanadoraDefinitivos;
        public int[,] Marcadores = new int[15, 2];

		public ResultadosParciales()
		{
            CombGanadoraParcial = "----------------";
            CombGanadoraDefinitivos = "----------------";
			for (int i = 0; i < 15; i++)
			{
				Marcadores[i, 0] = -1;
				Marcadores[i, 1] = -1;
			}
		}

		/// <summary>
		/// Adds "--" for each unscored match and appends both goal counts for a scored one. For
		/// example, 2-1 gives "21" and 10-0 gives "100", so the length varies. Only the second
		/// column is tested.
		/// </summary>
		public String ToMarcadoresString()
		{
			String s = "";
			for (int i = 0; i < 15; i++)
			{
				if (Marcadores[i, 1] == -1)
				{
					s += "--";
				}
				else
				{
					s = s + Marcadores[i, 0] + Marcadores[i, 1];
				}
			}

			return s;
		}

		/// <summary>
		/// Concatenates both counts with no separator. A pos outside 0..14 throws
		/// IndexOutOfRangeException.
		/// </summary>
		public String MarcadorPartido(int pos)
		{
			return Marcadores[pos, 0] + "" + Marcadores[pos, 1];
		}

		/// <summary>
		/// Tests only the first goal column. An unscored match shows -1 there.
		/// </summary>
		public bool HayParcial(int pos)
		{
			return Marcadores[pos, 0] > -1;
		}

	}
}
