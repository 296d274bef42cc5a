/*
 * Opens the menu's modal pages by pressing buttons as a user would, then fills their controls: the
 * jornada picker, the multiple-bet and simple-column editors, and the settings page. Abrir returns
 * whatever page ended up on top of the modal stack, and Control finds one child of a page grid by
 * a predicate, so each test reaches controls through placeholders, titles, texts or grid
 * positions. Several tests then start a second App with Arrancar to check that what the first one
 * saved is read back by the next.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace Peldenix.Tests
{
    // Las páginas que abre el menú, pulsadas como lo haría el usuario.
    public class Menu : PruebaApp
    {
        /// <summary>
        /// Presses the button and casts the top modal page to T. Last throws when the stack is
        /// empty and the cast throws when a different page opened, so a button that opens nothing
        /// or the wrong page fails the test here.
        /// </summary>
        static T Abrir<T>(MainPage pagina, string boton) where T : Page
        {
            Pulsar(pagina, boton);
            return (T)pagina.Navigation.ModalStack.Last();
        }

        /// <summary>
        /// Single throws unless exactly one child of type T matches, which catches both a missing
        /// control and a predicate that matches several.
        /// </summary>
        static T Control<T>(Grid grid, Func<T, bool> cual) where T : View
        {
            return grid.Children.OfType<T>().Single(cual);
        }

        static Button Boton(Grid grid, string texto)
        {
            return Control<Button>(grid, b => b.Text == texto);
        }

        [Fact]
        public void SinDatosElMenuNoAbreMultipleNiColumnas()
        {
            // Without a download the menu grid still shows, but the multiple and columns buttons
            // push no modal page and the logo keeps the no-data message.
            MainPage pagina = Arrancar();

            Pulsar(pagina, "btnMenu");
            Assert.True(Tabla(pagina, "GridTablaMenu").IsVisible);
            Pulsar(pagina, "btnIntroMultiple");
            Pulsar(pagina, "btnIntroCols");
            Assert.Empty(pagina.Navigation.ModalStack);
            Assert.Equal("DATOS NO DESCARGADOS", pagina.FindByName<Label>("lblLogo").Text);
        }

        [Fact]
        public void OtraJornadaCargaSusResultados()
        {
            MainPage pagina = ArrancarYDescargar();

            JornadaPage jornada = Abrir<JornadaPage>(pagina, "btnIntroJornada");
            Grid grid = jornada.FindByName<Grid>("GridJornada");
            Control<Entry>(grid, e => e.Placeholder == "Jornada").Text = "10";
            Control<Entry>(grid, e => e.Placeholder == "Temporada").Text = "19.";   // no vale: se guarda sólo la jornada
            Boton(grid, "OK").SendClicked();

            Assert.Empty(pagina.Navigation.ModalStack);
            Assert.StartsWith("J10 Cargada ", pagina.FindByName<Label>("lblLogo").Text);
            Assert.Equal("Jornada 10", pagina.FindByName<Label>("lblJorSeleccionada").Text);
            // Index 12 + 1 is the second cell of row 1 in the general table's 12-cell rows, which
            // now holds a team name from jornada 10's data.
            Pulsar(pagina, "btnPorcentajes");
            Assert.Equal("Real Venti", Texto(Tabla(pagina, "GridTablaGeneral"), 12 + 1));

            // Neither a word nor zero is accepted as a jornada: after OK the logo still reports
            // J10.
            foreach (string mala in new[] { "diez", "0" })
            {
                grid = Abrir<JornadaPage>(pagina, "btnIntroJornada").FindByName<Grid>("GridJornada");
                Control<Entry>(grid, e => e.Placeholder == "Jornada").Text = mala;
                Boton(grid, "OK").SendClicked();
                Assert.StartsWith("J10 Cargada ", pagina.FindByName<Label>("lblLogo").Text);
            }
        }

        [Fact]
        public void MultipleSeTomaSeGuardaYSeSelecciona()
        {
            MainPage pagina = ArrancarYDescargar();

            Grid grid = Abrir<MultiplePage>(pagina, "btnIntroMultiple").FindByName<Grid>("GridMultiple");
            PulsarEn(grid, "0");    // partido 1 sin signo: apuesta incompleta
            Boton(grid, "Tomar").SendClicked();
            // Orange on Tomar marks the rejected take, and the hit counts stay those of the
            // downloaded Peldenix columns.
            Assert.Equal(Color.Orange, Boton(grid, "Tomar").BackgroundColor);
            Assert.Equal(SoloAciertos((4, 3), (5, 2), (7, 5), (8, 3), (10, 7)), Aciertos(pagina));

            // Buttons are numbered match * 3 + sign position, so 0 restores sign 1 on match 1 and
            // 5 is sign 2 on match 2; 2 × 2 = 4 columns, which Tomar accepts, closing the page.
            PulsarEn(grid, "0");
            PulsarEn(grid, "1");    // partido 1: 1 y X
            PulsarEn(grid, "5");    // partido 2: 1 y 2
            Boton(grid, "Tomar").SendClicked();
            Assert.Empty(pagina.Navigation.ModalStack);
            // 1111..., 1211... aciertan 5 de 1X211X211X; X111..., X211..., 4
            Assert.Equal(SoloAciertos((4, 2), (5, 2)), Aciertos(pagina));

            // Otra App lee la múltiple guardada; el menú la elige en lugar de las columnas Peldenix
            pagina = Arrancar();
            // The new App shows the Peldenix columns after downloading; btnSelectMultiple switches
            // to the multiple the previous App saved, and btnSelectPeldenix downloads again and
            // returns to the Peldenix columns.
            Descargar(pagina, "btnDescargar");
            Assert.Equal(SoloAciertos((4, 3), (5, 2), (7, 5), (8, 3), (10, 7)), Aciertos(pagina));
            Pulsar(pagina, "btnSelectMultiple");
            Assert.Equal(SoloAciertos((4, 2), (5, 2)), Aciertos(pagina));
            Descargar(pagina, "btnSelectPeldenix");
            Assert.Equal(SoloAciertos((4, 3), (5, 2), (7, 5), (8, 3), (10, 7)), Aciertos(pagina));
        }

        [Fact]
        public void ColumnasSimplesSeTomanSeGuardanYSeSeleccionan()
        {
            MainPage pagina = ArrancarYDescargar();

            Grid grid = Abrir<IntroColums>(pagina, "btnIntroCols").FindByName<Grid>("GridIntroColumns");
            // The button at row 18, column 4 saves the column being edited; pressed while nothing
            // is filled in it turns semi-transparent orange and no column is counted.
            Button mas = Control<Button>(grid, b => Grid.GetRow(b) == 18 && Grid.GetColumn(b) == 4);
            mas.SendClicked();
            Assert.Equal(Color.FromRgba(255, 165, 0, 125), mas.BackgroundColor);

            // 1X211X211X1X21 con 2-1 en el pleno: 10 aciertos; y con un 2 en el primero, 9
            string columna = "1X211X211X1X21";
            // Each match has three buttons numbered match * 3 + position of the sign in 1X2, so X
            // on match 2 is 1 * 3 + 1 = 4; buttons 58 and 61 then set the pleno to 2-1.
            for (int i = 0; i < 14; i++) PulsarEn(grid, (i * 3 + "1X2".IndexOf(columna[i])).ToString());
            PulsarEn(grid, "58");
            PulsarEn(grid, "61");
            mas.SendClicked();
            // The editor still holds the first column after saving, so pressing 2 changes only
            // match 1 before the second save.
            PulsarEn(grid, "2");
            mas.SendClicked();
            Assert.Equal("numColumnas: 2", Control<Label>(grid, l => Grid.GetRow(l) == 18 && Grid.GetColumn(l) == 1).Text);
            Control<Button>(grid, b => Grid.GetRow(b) == 18 && Grid.GetColumn(b) == 7).SendClicked();   // flecha izquierda
            Assert.Equal(new[] { "1", "2" }, new[] { Celda(grid, 2, 7).Text, Celda(grid, 2, 8).Text });
            Boton(grid, "Tomar").SendClicked();
            Assert.Empty(pagina.Navigation.ModalStack);
            // Only 10 matches are played, so the first column scores 10 and the one with 2 on
            // match 1 scores 9.
            Assert.Equal(SoloAciertos((9, 1), (10, 1)), Aciertos(pagina));

            pagina = Arrancar();
            Descargar(pagina, "btnDescargar");
            Pulsar(pagina, "btnSelectSimples");
            Assert.Equal(SoloAciertos((9, 1), (10, 1)), Aciertos(pagina));
        }

        [Fact]
        public void AjustesGuardanUnaUrlPersonalizada()
        {
            Settings inicial = SettingsLocales();
            // Starts from the default columns URL, so the custom URL saved on the settings page is
            // what the next App has to read.
            inicial.UrlColumnasJugadas = new Settings().UrlColumnasJugadas;
            MainPage pagina = Arrancar(inicial);

            Grid grid = Abrir<SettingsPage>(pagina, "btnSettingsMenu").FindByName<Grid>("GridSettings");
            Entry Campo(string nombre) => Control<Entry>(grid, e => e.Placeholder == nombre);
            Picker columnas = Control<Picker>(grid, p => p.Title == "Seleccione la url de las columnas jugadas");
            Campo("Usuario").Text = "peldenix";
            Campo("Contraseña").Text = "otra";
            // With a wrong password the URL pickers and the custom columns field stay hidden; the
            // matching password makes the pickers visible.
            Assert.False(columnas.IsVisible);
            Assert.False(Campo("Url Columnas Jugadas").IsVisible);

            Campo("Contraseña").Text = "<SETTINGS_PASSWORD_1>";
            Assert.True(columnas.IsVisible);
            // Every picker is switched to the custom option so each URL entry below is used; the
            // {0} and {1} placeholders are left for the app to fill in.
            foreach (Picker picker in grid.Children.OfType<Picker>()) picker.SelectedItem = "URL PERSONALIZADA";
            Campo("Url Columnas Jugadas").Text = Feeds + "/columnas/ColumnasJugadas.xml";
            Campo("Url Porcentaje LAE").Text = Feeds + "/porcentajes/lae/{1}/{0}.xml";
            Campo("Url Porcentaje BF").Text = Feeds + "/porcentajes/bf/{1}/{0}.xml";
            Boton(grid, "OK").SendClicked();
            Assert.Empty(pagina.Navigation.ModalStack);

            // Otra App lee las direcciones guardadas y descarga de ellas
            pagina = Arrancar();
            Descargar(pagina, "btnDescargar");
            Assert.StartsWith("J9 Cargada ", pagina.FindByName<Label>("lblLogo").Text);

            // Los ajustes se abren con esas direcciones, y un OK sin tocar nada las conserva
            grid = Abrir<SettingsPage>(pagina, "btnSettingsMenu").FindByName<Grid>("GridSettings");
            // Reopening the page fills the entries from the saved settings, so pressing OK without
            // changes must keep the same URLs and the next App still loads J9.
            Assert.Equal(Feeds + "/porcentajes/bf/{1}/{0}.xml", Campo("Url Porcentaje BF").Text);
            Boton(grid, "OK").SendClicked();
            pagina = Arrancar();
            Descargar(pagina, "btnDescargar");
            Assert.StartsWith("J9 Cargada ", pagina.FindByName<Label>("lblLogo").Text);

            // En modo debug: una hora que no es un número no se guarda, y los signos no jugados fuera de 0-14 quedan en 0
            grid = Abrir<SettingsPage>(pagina, "btnSettingsMenu").FindByName<Grid>("GridSettings");
            Campo("Usuario").Text = "admin_demo";
            Campo("Contraseña").Text = "<DEBUG_PASSWORD_1>";
            // The current hour is kept so it can be compared after reopening, since a rejected
            // value must leave the saved one in place.
            string hora = Campo("Hora").Text;
            Campo("Hora").Text = "7.";
            Campo("Incompletar columna ganadora").Text = "20";
            Boton(grid, "OK").SendClicked();
            grid = Abrir<SettingsPage>(pagina, "btnSettingsMenu").FindByName<Grid>("GridSettings");
            Assert.Equal(hora, Campo("Hora").Text);
            Assert.Equal("0", Campo("Incompletar columna ganadora").Text);
        }
    }
}
