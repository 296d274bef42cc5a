/*
 * Checks the contents and controls of each table on the main page after downloading jornada 9 from
 * the local feeds, or jornada 10 where a finished jornada is needed. Tables are Grids whose
 * children are read by index through Texto. Most have 12 cells per row, so row r, column c is r *
 * 12 + c, while rentabilidad uses 13 and Elige 8 uses 14. Buttons inside a table are pressed by
 * name with PulsarEn, and several tests change a result there and then restore the downloaded ones
 * with btnActualizar.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace Peldenix.Tests
{
    // Cada tabla tras descargar la jornada 9 de los feeds locales; los valores esperados salen de stubs/feeds.
    public class Tablas : PruebaApp
    {
        [Fact]
        public void TablaGeneralYMejoresColumnas()
        {
            MainPage pagina = ArrancarYDescargar();
            Grid general = Tabla(pagina, "GridTablaGeneral");

            // The first press shows the general table; indices 12 to 21 are row 1: match number,
            // the two teams, the result, three percentages and three more values.
            Pulsar(pagina, "btnPorcentajes");
            Assert.True(general.IsVisible);
            Assert.Equal(new[] { "1", "Atlético P", "Real Venti", "1", " 60% ", " 20% ", " 20% ", "7", "0", "0" },
                Enumerable.Range(12, 10).Select(i => Texto(general, i)));
            // Match 11 is not yet played in jornada 9, so its result cell shows a dash.
            Assert.Equal("-", Texto(general, 11 * 12 + 3));
            Assert.Equal("7", Texto(general, 11 * 12 + 11));   // 7 columnas con 10 aciertos

            // Segunda pulsación: las seis mejores columnas; la flecha derecha pasa a la 7.ª de las 7
            Pulsar(pagina, "btnPorcentajes");
            // Indices 4 to 9 of the header row number the six columns shown, and row 11 holds
            // their signs in those same columns.
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, Enumerable.Range(4, 6).Select(i => Texto(general, i)));
            Assert.Equal(new[] { "1", "2", "1", "X", "1", "2" }, Enumerable.Range(11 * 12 + 4, 6).Select(i => Texto(general, i)));
            PulsarEn(general, "btnDerecha");
            Assert.Equal("7", Texto(general, 4));
            Assert.Equal("X", Texto(general, 11 * 12 + 4));
            // Only seven best columns exist, so the page holding the seventh leaves the next slot
            // with a dash.
            Assert.Equal("-", Texto(general, 11 * 12 + 5));
            PulsarEn(general, "btnIzquierda");
            Assert.Equal("1", Texto(general, 4));
        }

        [Fact]
        public void TablaRentabilidad()
        {
            MainPage pagina = ArrancarYDescargar();
            Grid rentabilidad = Tabla(pagina, "GridTablaRentabilidad");

            // Rentabilidad rows are 13 cells wide, so match 1's values start at 13 + 3. The last
            // three are BF × 100 / LAE, truncated: 52.97 × 100 / 20 = 264.85 → 264, 17.64 × 100 /
            // 17 = 103.8 → 103 and 29.39 × 100 / 63 = 46.7 → 46.
            Pulsar(pagina, "btnRentabilidad");
            // Partido 1: LAE 20/17/63, BF 52.97/17.64/29.39; rentabilidad = BF * 100 / LAE
            Assert.Equal(new[] { "1", "20", "17", "63", "52", "17", "29", "264", "103", "46" },
                Enumerable.Range(13 + 3, 10).Select(i => Texto(rentabilidad, i)));
            // El tono va de 0% (el más claro) a 90%: 63% LAE está a (0.9 - 0.63) / 0.9 = 0.3 de su gris más oscuro al blanco
            Assert.Equal(Color.FromRgb(181, 181, 181), rentabilidad.Children[13 + 6].BackgroundColor);
            Assert.Equal(Color.FromRgb(136, 194, 136), rentabilidad.Children[13 + 7].BackgroundColor);    // 52% BF: 0.42
        }

        [Fact]
        public void TablaSemaforo()
        {
            MainPage pagina = ArrancarYDescargar();
            Grid semaforo = Tabla(pagina, "GridTablaSemaforo");

            Pulsar(pagina, "btnSemaforo");
            // Indices 4, 7, 10, 13 and 16 hold the five values of the semaforo table, and child 18
            // is its image.
            Assert.Equal(new[] { "0.17", "0.15", "90.65%", "0.00%", "0.00%" }, new[] { 4, 7, 10, 13, 16 }.Select(i => Texto(semaforo, i)));
            Assert.Equal("semaforo_r", ((Image)semaforo.Children[18]).Source.ToString());
        }

        [Fact]
        public void TablaHorario()
        {
            MainPage pagina = ArrancarYDescargar();
            Grid horario = Tabla(pagina, "GridTablaHorarios");

            Pulsar(pagina, "btnHorario");
            // 8 franjas: 4 + 8 columnas por fila
            Assert.Equal(new[] { "SAB", "SAB", "SAB", "DOM", "DOM", "DOM", "DOM", "DOM" }, Enumerable.Range(4, 8).Select(i => Texto(horario, i)));
            // Row 1, column 4 is the first slot's start time, and match 11's row shows 16:15 in
            // column 9.
            Assert.Equal("16h\n00", Texto(horario, 12 + 4));
            Assert.Equal("16h\n15", Texto(horario, 11 * 12 + 9));
            Assert.Equal(Color.Gray, horario.Children[10 * 12 + 4].BackgroundColor);         // jugado
            Assert.Equal(Color.Aqua, horario.Children[11 * 12 + 4].BackgroundColor);         // la próxima franja
            Assert.Equal(Color.LightGreen, horario.Children[13 * 12 + 4].BackgroundColor);   // la siguiente
        }

        [Fact]
        public void TablaEstimacionYSusFlechas()
        {
            MainPage pagina = ArrancarYDescargar();
            Grid estimacion = Tabla(pagina, "GridTablaEstimacion");

            Pulsar(pagina, "btnEstimacion");
            // Index 13 * 12 + 9 = 165 is the label saying which of the five estimated columns is
            // shown; btnDerecha below moves it to the second.
            Assert.Equal("Columna 1 de 5", Texto(estimacion, 13 * 12 + 9));
            // Aciertos de las 20 columnas contra 1X211X211X + 1X21 de la mejor columna: de 10 a 15
            Assert.Equal(new[] { "1", "2", "4", "0", "2", "0" }, Enumerable.Range(1, 6).Select(j => Texto(estimacion, j * 12 + 8)));
            Assert.EndsWith("€ ", Texto(estimacion, 5 * 12 + 9));
            // 10 aciertos: las 1001 formas de fallar 4 de los 14 con los porcentajes LAE
            Assert.Equal("136.69€ ", Texto(estimacion, 1 * 12 + 9));
            Assert.NotEqual("0.00€ ", Texto(estimacion, 7 * 12 + 10));

            PulsarEn(estimacion, "btnDerecha");
            Assert.Equal("Columna 2 de 5", Texto(estimacion, 13 * 12 + 9));
        }

        [Fact]
        public void TablaPremiosDeUnaJornadaTerminada()
        {
            Settings settings = SettingsLocales();
            settings.UrlDatosJornada = Feeds + "/quinielista/jornada/10.xml";
            MainPage pagina = ArrancarYDescargar(settings);
            Grid premios = Tabla(pagina, "GridTablaPremios");

            Pulsar(pagina, "btnPremios");
            // Rows of four cells from index 4 hold hits, winning columns, the prize per column and
            // their product: 11 hits pay 2 × 3.15 = 6.30 and 13 hits 1 × 384.50. Index 31 sums
            // them to 390.80, so the other rows add nothing.
            Assert.Equal(new[] { "10", "4", "0.00€ ", "0.00€ " }, Enumerable.Range(4, 4).Select(i => Texto(premios, i)));
            Assert.Equal(new[] { "11", "2", "3.15€ ", "6.30€ " }, Enumerable.Range(8, 4).Select(i => Texto(premios, i)));
            Assert.Equal(new[] { "13", "1", "384.50€ ", "384.50€ " }, Enumerable.Range(16, 4).Select(i => Texto(premios, i)));
            Assert.Equal("390.80€ ", Texto(premios, 31));
        }

        [Fact]
        public void VaciarElPlenoAlQuinceDesdeEstimacion()
        {
            Settings settings = SettingsLocales();
            settings.UrlDatosJornada = Feeds + "/quinielista/jornada/10.xml";
            MainPage pagina = ArrancarYDescargar(settings);
            Grid estimacion = Tabla(pagina, "GridTablaEstimacion");
            Pulsar(pagina, "btnEstimacion");
            // Jornada 10 is finished, so the pleno in row 15 shows 21; button 115 empties it to --
            // in silver, and btnActualizar brings back 21, now shown in pink.
            Assert.Equal("21", Texto(estimacion, 15 * 12 + 3));

            PulsarEn(estimacion, "115");
            Assert.Equal("--", Texto(estimacion, 15 * 12 + 3));
            Assert.Equal(Color.Silver, estimacion.Children[15 * 12 + 3].BackgroundColor);
            PulsarEn(estimacion, "btnActualizar");
            Assert.Equal("21", Texto(estimacion, 15 * 12 + 3));
            Assert.Equal(Color.Pink, estimacion.Children[15 * 12 + 3].BackgroundColor);
        }

        [Fact]
        public void TablaElige8YSusFlechas()
        {
            MainPage pagina = ArrancarYDescargar();
            Grid e8 = Tabla(pagina, "GridTablaE8");

            Pulsar(pagina, "btnE8");
            Assert.Equal("1", Texto(e8, 8 * 14 + 11));    // sin fallos: una de 7 aciertos
            Assert.Equal("1", Texto(e8, 9 * 14 + 11));    // y una de 8: el Elige 8
            Assert.Equal("2", Texto(e8, 5 * 14 + 12));    // con fallos: dos de 4 aciertos
            Assert.Equal("-", Texto(e8, 10 * 14 + 11));
            Assert.Equal(Color.FromHex("#255192"), pagina.FindByName<Label>("lblE8").BackgroundColor);

            // Las 8 columnas, de más a menos aciertos: primero la del Elige 8
            PulsarEn(e8, "btnDerecha");
            Assert.Equal("1", Texto(e8, 4));
            // With 14-cell rows, 14 * k + 4 is column 4 of row k.
            Assert.Equal(new[] { "-", "-", "2", "1" }, new[] { 1, 2, 3, 4 }.Select(k => Texto(e8, 14 * k + 4)));
            PulsarEn(e8, "btnDerecha");
            Assert.Equal("7", Texto(e8, 4));
            Assert.Equal("-", Texto(e8, 14 * 1 + 6));
        }

        [Fact]
        public void CambiarVaciarYRestablecerUnResultado()
        {
            MainPage pagina = ArrancarYDescargar();
            Grid general = Tabla(pagina, "GridTablaGeneral");
            Pulsar(pagina, "btnPorcentajes");

            PulsarEn(general, "30");     // partido 11, signo 1
            Assert.Equal("1", Texto(general, 11 * 12 + 3));
            // With match 11 now played, rows 11 and 12 at column 11 hold the counts for 10 and 11
            // hits: the 7 columns that had 10 split into 4 and 3.
            Assert.Equal(new[] { "4", "3" }, new[] { 10, 11 }.Select(i => Texto(general, (i + 1) * 12 + 11)));
            Assert.True(general.Children[246].IsVisible);

            PulsarEn(general, "101");    // vacía el partido 1
            Assert.Equal("-", Texto(general, 12 + 3));
            // After emptying match 1, the counts read for 9 and 10 hits are 5 and 3.
            Assert.Equal(new[] { "5", "3" }, new[] { 9, 10 }.Select(i => Texto(general, (i + 1) * 12 + 11)));

            PulsarEn(general, "102");    // vacía el partido 2, y otra vez: vuelve su resultado
            PulsarEn(general, "102");
            Assert.Equal("X", Texto(general, 2 * 12 + 3));

            // btnActualizar drops every local change: match 1 is 1 again, match 11 a dash, 7
            // columns have 10 hits and child 246 is hidden again.
            PulsarEn(general, "btnActualizar");
            Assert.Equal("1", Texto(general, 12 + 3));
            Assert.Equal("-", Texto(general, 11 * 12 + 3));
            Assert.Equal("7", Texto(general, 11 * 12 + 11));
            Assert.False(general.Children[246].IsVisible);
        }

        [Fact]
        public void CambiarResultadosDesdeEstimacionYRentabilidad()
        {
            MainPage pagina = ArrancarYDescargar();
            Grid estimacion = Tabla(pagina, "GridTablaEstimacion");
            Pulsar(pagina, "btnEstimacion");

            PulsarEn(estimacion, "31");      // X en el 11: quedan dos columnas con 11 aciertos
            Assert.Equal("Columna 1 de 2", Texto(estimacion, 13 * 12 + 9));
            // Child 16 * 12 + 14 * 3 = 234 is visible after the change and hidden after
            // btnActualizar, which also brings back all five estimated columns.
            Assert.True(estimacion.Children[16 * 12 + 14 * 3].IsVisible);
            PulsarEn(estimacion, "btnActualizar");
            Assert.Equal("Columna 1 de 5", Texto(estimacion, 13 * 12 + 9));
            Assert.False(estimacion.Children[16 * 12 + 14 * 3].IsVisible);

            Grid rentabilidad = Tabla(pagina, "GridTablaRentabilidad");
            Pulsar(pagina, "btnRentabilidad");
            PulsarEn(rentabilidad, "101");   // vacía el partido 1
            Assert.Equal("-", Texto(rentabilidad, 13 + 3));
            // Emptying the result does not touch the percentages, so match 1's first rentabilidad
            // value stays 264.
            Assert.Equal("264", Texto(rentabilidad, 13 + 10));
            Assert.Equal("52", Texto(rentabilidad, 13 + 7));   // BF 52.97, como al llenarla
        }
    }
}
