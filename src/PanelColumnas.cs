/*
 * Pages through a list of column strings and shows three of them at a time in rows of labels: the
 * previous, the current and the next. Posicion is the shared cursor, and the navigation methods
 * change it and then redraw through MostrarCols. While drawing, each character of the current
 * column is passed to Simple.Pulsar along with the button grid.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Peldenix
{
	public class PanelColumnas
	{
		/// <summary>
		/// Index of the column shown in the middle. It starts at simples.Count, one past the last
		/// entry, so the middle starts empty.
		/// </summary>
		private int Posicion = 0;
		private Simple simple;

		private List<string> simples = new List<string>();
		/// <summary>
		/// Indexed as [row, slot], where slot 0 is the previous column, slot 1 the current one and
		/// slot 2 the next one. MostrarCols writes only rows 0..14.
		/// </summary>
		public Label[,] cols = new Label[16, 3];
		private Button[,] botones = new Button[16,4];


		public PanelColumnas(List<string> simples, Label[,] cols, Button[,] botones, Simple simple)
		{
			// Stores the caller's list itself, so entries the caller adds later are seen by
			// MostrarCols.
			this.simples = simples;
			this.cols = cols;
			this.botones = botones;
            this.simple = simple;
			this.Posicion = simples.Count;
		}

		/// <summary>
		/// Redraws all 15 rows from Posicion. For example, with 3 columns and Posicion 2, the left
		/// slot shows simples[1], the middle slot shows simples[2] and the right slot is blank and
		/// transparent because 3 &gt; 3 is false.
		/// </summary>
		public void MostrarCols()
		{
			for(int c = 0; c < 15; c++)
			{
                if (Posicion == 0)
                {
                    cols[c, 0].BackgroundColor = Color.Transparent;
                }
                else
                {
                    cols[c, 0].BackgroundColor = Color.Gray;
                }

				cols[c, 1].BackgroundColor = Color.White;

				// Grey marks that a next column exists, and transparent marks that it does not.
				if (simples.Count > Posicion + 1)
				{
					cols[c, 2].BackgroundColor = Color.Gray;
				}
                else
                {
                    cols[c, 2].BackgroundColor = Color.Transparent;
                }
                
				if (Posicion > 0)
				{
					cols[c, 0].Text = simples[Posicion - 1][c].ToString();
					if (c == 14)
					{
						// Row 14 shows characters 14 and 15 together, so each column string must
						// have at least 16 characters.
						cols[c, 0].Text = simples[Posicion - 1][c].ToString() + simples[Posicion - 1][c +1].ToString();
					}
				}
                else
                {
                    cols[c, 0].Text = "";
                }

				if (simples.Count > Posicion)
				{
				    if (c == 14)
				    {
					    cols[c, 1].Text = simples[Posicion][c].ToString() + simples[Posicion][c + 1].ToString();
                        // The last row also presses button row 15 using the 16th character.
                        simple.Pulsar(c, simples[Posicion][c], botones);
                        simple.Pulsar(15, simples[Posicion][15], botones);
                    }
                    else
                    {
					    cols[c, 1].Text = simples[Posicion][c].ToString();
                        simple.Pulsar(c, simples[Posicion][c], botones);
                    }
				}
                else
                {
                    cols[c, 1].Text = "";
                }
				if (simples.Count > Posicion + 1)
				{
					cols[c, 2].Text = simples[Posicion + 1][c].ToString();
					if (c == 14)
					{
						cols[c, 2].Text =simples[Posicion + 1][c].ToString() + simples[Posicion + 1][c + 1].ToString();
					}
				}
                else
                {
                    cols[c, 2].Text = "";
                }
			}
		}

		//pasar a siguiente columna
		public void Add()
		{
            Posicion++;
			MostrarCols();
		}

		public void IrDerecha()
		{
			// Stops at simples.Count, which is the empty slot after the last column.
			if(Posicion >= simples.Count)
			{
				return;
			}
			
			Posicion++;
            MostrarCols();
		}

		public void IrIzquierda()
		{
            // Zero is the first column, so there is nothing further to the left.
            if (Posicion == 0)
            {
                return;
            }
			
            Posicion--;
            MostrarCols();
		}

	}
}
