/*
 * Builds and fills two tables of labels on MainPage. MeterLabelsTablaE8 fills GridTablaE8 with 16
 * rows of 14 styled labels, then stacks a label, an image and a transparent button over two 2x2
 * areas. Those buttons move columnaE8escrutada back or forward by 6 within ListaColsE8Orden and
 * call DibujarColumnasE8 to redraw. RellenarTablaGeneral writes text and colours from
 * datosGlobales into GridTablaGeneral's existing children, finding each cell by the index row * 12
 * + column. That index only works if the grid's children were added 12 per row, in row order.
 */
namespace Peldenix;

using System;
using System.Linq;
using Xamarin.Forms;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// Adds 224 labels to GridTablaE8 before any control. Rows 0 and 15 use the blue style and rows
    /// 1–14 the plain one, so every later control comes after index 223 in Children.
    /// </summary>
    void MeterLabelsTablaE8()
    {
        // Both styles are read from the page resources by key, and the casts require each key to
        // hold a Style.
        Style claseTransLabelPlain = (Style)Resources["TablaAciertosTransLabelWhite"];
        Style claseTransLabelBlue = (Style)Resources["TablaAciertosTransLabelBlue"];

        // rellena E8 de Labels
        for (int j = 0; j < 14; j++)
        {
            // Grid.Children.Add(view, left, top) takes the column first, so j is the column and
            // the last argument is the row.
            GridTablaE8.Children.Add(new Label { Style = claseTransLabelBlue }, j, 0);
        }

        for (int i = 1; i < 15; i++)
        {
            for (int j = 0; j < 14; j++)
            {
                GridTablaE8.Children.Add(new Label { Style = claseTransLabelPlain }, j, i);
            }
        }

        for (int j = 0; j < 14; j++)
        {
            GridTablaE8.Children.Add(new Label { Style = claseTransLabelBlue }, j, 15);
        }

        // The left control is three views at column 11, row 14, each spanning columns 11–12 and
        // rows 14–15. They are added label, image, button, so the button is drawn last, on top,
        // and receives the taps.
        E8_labelIZQ = new Label { Style = claseTransLabelBlue, Margin = 2 }; // El de datos
        GridTablaE8.Children.Add(E8_labelIZQ, 11, 14);
        Grid.SetRowSpan(E8_labelIZQ, 2);
        Grid.SetColumnSpan(E8_labelIZQ, 2);

        // The arrow image is only visual and has no handler; taps reach the button above it.
        E8_imgIzq = new Image { ClassId = "imgRecargar", BackgroundColor = Color.Transparent, Source = "flechaizquierda", Margin = new Thickness(6) }; // La imagen que simula un botón
        GridTablaE8.Children.Add(E8_imgIzq, 11, 14);
        Grid.SetRowSpan(E8_imgIzq, 2);
        Grid.SetColumnSpan(E8_imgIzq, 2);

        // The button's transparent background lets the arrow image show through while the button
        // still covers the whole 2x2 area.
        E8_botonIZQ = new Button { ClassId = "btnIzquierda", BackgroundColor = Color.Transparent, IsVisible = true };   // El botón sobre la imagen
        E8_botonIZQ.Clicked += (object sender, EventArgs e) =>
        {
            // Moves back one page of 6 entries.
            this.columnaE8escrutada -= 6;
            // Clamps at the first entry, for example 4 - 6 = -2 becomes 0.
            if (this.columnaE8escrutada < 0)
            {
                this.columnaE8escrutada = 0;
            }

            // Redraws after every tap, even when the clamp left the offset unchanged.
            DibujarColumnasE8();
        };

        GridTablaE8.Children.Add(E8_botonIZQ, 11, 14);
        Grid.SetRowSpan(E8_botonIZQ, 2);
        Grid.SetColumnSpan(E8_botonIZQ, 2);

        // The right control uses the same three-view stack at column 11, row 12, covering rows
        // 12–13, so it sits directly above the left control.
        E8_labelDER = new Label { Style = claseTransLabelBlue, Margin = 2 }; // El de datos
        GridTablaE8.Children.Add(E8_labelDER, 11, 12);
        Grid.SetRowSpan(E8_labelDER, 2);
        Grid.SetColumnSpan(E8_labelDER, 2);

        E8_imgDer = new Image { ClassId = "imgRecargar", BackgroundColor = Color.Transparent, Source = "flechaderecha", Margin = new Thickness(6) }; // La imagen que simula un botón
        GridTablaE8.Children.Add(E8_imgDer, 11, 12);
        Grid.SetRowSpan(E8_imgDer, 2);
        Grid.SetColumnSpan(E8_imgDer, 2);

        E8_botonDER = new Button { ClassId = "btnDerecha", BackgroundColor = Color.Transparent, IsVisible = true };    // El botón sobre la imagen
        E8_botonDER.Clicked += (object sender, EventArgs e) =>
        {
            // Moves forward one page of 6 entries.
            this.columnaE8escrutada += 6;
            // A step past the end is undone, not clamped. For example, with 14 entries an offset
            // of 12 gives 18 >= 14 and goes back to 12. With an empty list the offset returns to
            // where it was.
            if (this.columnaE8escrutada >= this.datosGlobales.ListaColsE8Orden.Count)
            {
                this.columnaE8escrutada -= 6;
            }

            DibujarColumnasE8();
        };

        GridTablaE8.Children.Add(E8_botonDER, 11, 12);
        Grid.SetRowSpan(E8_botonDER, 2);
        Grid.SetColumnSpan(E8_botonDER, 2);
    }

    /// <summary>
    /// Overwrites the text and colours of the labels already in GridTablaGeneral. It does not add
    /// any children, so the grid must already hold at least 202 labels laid out 12 per row.
    /// </summary>
    void RellenarTablaGeneral()
    {
        // Resets the offset to -6 on every refill, so no earlier position carries over.
        columnaEscrutada = -6;

        OcultarTodas();
        MostrarPrincipal();

        ((Label)GridTablaGeneral.Children[0]).Text = "#";       // iPartido
        ((Label)GridTablaGeneral.Children[1]).Text = "LOCAL";     // equipo 1
        ((Label)GridTablaGeneral.Children[2]).Text = "VISITANTE"; // equipo 2
        ((Label)GridTablaGeneral.Children[3]).Text = "S";       // Resultado

        ((Label)GridTablaGeneral.Children[4]).Text = "1";       // % de Ss apostados
        ((Label)GridTablaGeneral.Children[5]).Text = "X";       // % de Ss apostados
        ((Label)GridTablaGeneral.Children[6]).Text = "2";       // % de Ss apostados

        ((Label)GridTablaGeneral.Children[7]).Text = "1";       // % de Ss apostados Cols MaxAciertos
        ((Label)GridTablaGeneral.Children[8]).Text = "X";       // % de Ss apostados Cols MaxAciertos
        ((Label)GridTablaGeneral.Children[9]).Text = "2";       // % de Ss apostados Cols MaxAciertos

        ((Label)GridTablaGeneral.Children[10]).Text = "Ac";      // Aciertos

        ((Label)GridTablaGeneral.Children[11]).Text = "COLs";   // Aciertos

        string strLocal;
        string strVisit;
        int signoCombinacionGanadora;
        int signoCombinacionGanadoraReal;

        // Match i is shown on grid row i + 1 and reached as Children[(i + 1) * 12 + column]. For
        // example, match 3 (i = 2) has its result cell at 3 * 12 + 3 = 39. Columns 10 and 11 are
        // not about the match: they pair the number i with Aciertos[i], forming a separate 0–15
        // list that shares the rows.
        for (int i = 0; i < 14; i++)
        {
            // The 12 appended spaces let Substring take LONG_NOMBRES characters from a shorter
            // name, as long as it is short by at most 12. Trim then removes the padding. For
            // example, with a length of 10, "Betis" becomes "Betis     " and then "Betis".
            strLocal = (this.datosGlobales.quinielista.Quiniela[this.datosGlobales.PosJornada].Partit[i].Equipo1 + "            ").Substring(0, LONG_NOMBRES).Trim();
            strVisit = (this.datosGlobales.quinielista.Quiniela[this.datosGlobales.PosJornada].Partit[i].Equipo2 + "            ").Substring(0, LONG_NOMBRES).Trim();

            // Both signs are turned into integers so they can be compared. If they differ and a
            // partial result exists for this match, the score from MarcadorPartido replaces the
            // sign, and both values pick the cell colour.
            signoCombinacionGanadora = this.ResToInt(this.datosGlobales.CombinacionGanadora[i]);
            signoCombinacionGanadoraReal = this.ResToInt(this.datosGlobales.CombinacionGanadoraReal[i]);

            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 0]).Text = (i + 1).ToString();      // iPartido
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 1]).Text = strLocal;                 // equipo 1
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 2]).Text = strVisit;                 // equipo 2
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 3]).Text = this.datosGlobales.CombinacionGanadora[i].ToString();      // Resultado

            // si hay corte, sobreescribir el último resultado
            if (signoCombinacionGanadora != signoCombinacionGanadoraReal
                && this.datosGlobales.ResultadosParciales != null
                && this.datosGlobales.ResultadosParciales.HayParcial(i))
            {
                ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 3]).Text = this.datosGlobales.ResultadosParciales.MarcadorPartido(i);
            }
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 3]).BackgroundColor = Colores.Resultado(signoCombinacionGanadora, signoCombinacionGanadoraReal);

            // PorcSignos1X2 local, empate, visitante
            int valorCasilla;
            // Columns 4–6 take SignosApostados[i, 0..2] for the 1, X and 2 signs. Each value is
            // formatted by Porcentaje and coloured against ColumnasJugadas and the winning sign.
            // The column index is passed so the colour can depend on which sign the cell shows.
            valorCasilla = this.datosGlobales.SignosApostados[i, 0];
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 4]).Text = Porcentaje(valorCasilla);
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 4]).BackgroundColor = Colores.PorcSignosJugados(valorCasilla, datosGlobales.ColumnasJugadas, signoCombinacionGanadora, 0);
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 4]).TextColor = Colores.TextoPorcent(signoCombinacionGanadora, 0);

            // Same as above for the X sign, column 5.
            valorCasilla = this.datosGlobales.SignosApostados[i, 1];
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 5]).Text = Porcentaje(valorCasilla);
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 5]).BackgroundColor = Colores.PorcSignosJugados(valorCasilla, datosGlobales.ColumnasJugadas, signoCombinacionGanadora, 1);
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 5]).TextColor = Colores.TextoPorcent(signoCombinacionGanadora, 1);

            // Same for the 2 sign, column 6.
            valorCasilla = this.datosGlobales.SignosApostados[i, 2];
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 6]).Text = Porcentaje(valorCasilla);
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 6]).BackgroundColor = Colores.PorcSignosJugados(valorCasilla, datosGlobales.ColumnasJugadas, signoCombinacionGanadora, 2);
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 6]).TextColor = Colores.TextoPorcent(signoCombinacionGanadora, 2);

            // PorcSignos1X2 Local, empate, visitante en Cols Máx Aciertos
            valorCasilla = this.datosGlobales.SignosApostadosColsMaxAciertos[i, 0];
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 7]).Text = valorCasilla.ToString();
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 7]).BackgroundColor = Colores.ColumnasMaxAc(signoCombinacionGanadora, signoCombinacionGanadoraReal, 0, valorCasilla);

            // Columns 7–9 show the raw values from SignosApostadosColsMaxAciertos with no
            // Porcentaje call. Their colour comes from both signs, the column index and the value.
            valorCasilla = this.datosGlobales.SignosApostadosColsMaxAciertos[i, 1];
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 8]).Text = valorCasilla.ToString();
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 8]).BackgroundColor = Colores.ColumnasMaxAc(signoCombinacionGanadora, signoCombinacionGanadoraReal, 1, valorCasilla);

            valorCasilla = this.datosGlobales.SignosApostadosColsMaxAciertos[i, 2];
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 9]).Text = valorCasilla.ToString();
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 9]).BackgroundColor = Colores.ColumnasMaxAc(signoCombinacionGanadora, signoCombinacionGanadoraReal, 2, valorCasilla);

            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 10]).Text = i.ToString();
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 10]).BackgroundColor = i <= this.datosGlobales.PartidosJugados ? Color.White : Color.Gray;
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 11]).Text = this.datosGlobales.Aciertos[i].ToString();
            ((Label)GridTablaGeneral.Children[(i + 1) * 12 + 11]).BackgroundColor = i <= this.datosGlobales.PartidosJugados ? Color.White : Color.Gray;
        }

        // iPartido selects the two rows after the 14 matches: index 14 (grid row 15) and index 15
        // (grid row 16).
        int iPartido;

        // Pleno al 15
        iPartido = 14;
        // Row 15 is the pleno al 15. Its result joins CombinacionGanadora[14] and [15], so both
        // combinations need at least 16 entries. Unlike the loop above, the score replacement
        // below does not call HayParcial: it only needs ResultadosParciales to be non-null and
        // either of the two entries to differ from the real ones. When that happens, Silver
        // replaces IndianRed.
        strLocal = (this.datosGlobales.quinielista.Quiniela[this.datosGlobales.PosJornada].Partit[iPartido].Equipo1 + "            ").Substring(0, LONG_NOMBRES).Trim();
        strVisit = (this.datosGlobales.quinielista.Quiniela[this.datosGlobales.PosJornada].Partit[iPartido].Equipo2 + "            ").Substring(0, LONG_NOMBRES).Trim();

        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 0]).Text = (iPartido + 1).ToString();      // iPartido
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 1]).Text = strLocal;                 // equipo 1
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 2]).Text = strVisit;                 // equipo 2
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 3]).Text = this.datosGlobales.CombinacionGanadora[iPartido].ToString() + this.datosGlobales.CombinacionGanadora[iPartido + 1].ToString();      // Resultado
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 3]).BackgroundColor = Color.IndianRed;

        // si hay corte, sobreescribir el último resultado
        if (this.datosGlobales.ResultadosParciales != null
            && (this.datosGlobales.CombinacionGanadora[iPartido].ToString() != this.datosGlobales.CombinacionGanadoraReal[iPartido].ToString()
            || this.datosGlobales.CombinacionGanadora[iPartido + 1].ToString() != this.datosGlobales.CombinacionGanadoraReal[iPartido + 1].ToString()))
        {
            ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 3]).Text = this.datosGlobales.ResultadosParciales.MarcadorPartido(iPartido);
            ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 3]).BackgroundColor = Color.Silver;
        }

        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 4]).Text = string.Empty;     // % de Ss apostados
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 5]).Text = this.datosGlobales.P15Jugado;     // % de Ss apostados
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 6]).Text = string.Empty;     // % de Ss apostados

        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 7]).Text = string.Empty;    // % de Ss apostados en Cols Máx Aciertos
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 8]).Text = string.Empty;    // % de Ss apostados en Cols Máx Aciertos
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 9]).Text = string.Empty;    // % de Ss apostados en Cols Máx Aciertos

        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 10]).Text = iPartido.ToString();
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 10]).BackgroundColor = iPartido <= this.datosGlobales.PartidosJugados ? Color.White : Color.Gray;
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 11]).Text = this.datosGlobales.Aciertos[iPartido].ToString();
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 11]).BackgroundColor = iPartido <= this.datosGlobales.PartidosJugados ? Color.White : Color.Gray;

        // Total aciertos
        iPartido = 15;
        // The totals row starts at child 16 * 12 = 192. Columns 0–9 are blanked, and columns 10–11
        // continue the 0–15 list with Aciertos[15]. Child 192 is then rewritten with cont. The
        // post-increment shows the current value and then raises it, so each refill shows a number
        // one higher than the last.
        for (int i = 0; i < 10; i++)
        {
            ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + i]).Text = string.Empty;    // %porcentaje de cada signo apostado y el resultado
        }

        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 10]).Text = iPartido.ToString();
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 10]).BackgroundColor = iPartido <= this.datosGlobales.PartidosJugados ? Color.White : Color.Gray;
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 11]).Text = this.datosGlobales.Aciertos[iPartido].ToString();
        ((Label)GridTablaGeneral.Children[(iPartido + 1) * 12 + 11]).BackgroundColor = iPartido <= this.datosGlobales.PartidosJugados ? Color.White : Color.Gray;

        ((Label)GridTablaGeneral.Children[192]).Text = this.cont++.ToString();
    }
}
