/*
 * Edits a shared Settings object on a modal settings screen. The constructor fills three URL
 * pickers from Settings' name-to-URL dictionaries, lays out labels and controls row by row in
 * GridSettings, wires the event handlers and then copies the stored values into the entries.
 * Typing certain user and password pairs sets two flags that show or hide the URL controls and the
 * numeric entries. Pressing OK copies non-empty entry text back into the settings, persists them
 * through App.DAUtil_Settings and closes the page. A separate scraping region loads a results page
 * with HtmlAgilityPack and turns each table row into a sign string.
 */
using System.Net.Http;
using HtmlAgilityPack;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Peldenix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        /// <summary>
        /// modoSettings makes the URL pickers and entries visible, and modoDebug also makes the
        /// three numeric entries visible. ComprobarModoDebug is the only place that recomputes
        /// them, and modoDebug being true always forces modoSettings to true.
        /// </summary>
        bool modoDebug = false, modoSettings = false;
        private HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

        /// <summary>
        /// This is the caller's own instance. The picker handlers write URLs into it as soon as the
        /// selection changes, so the caller sees those changes in memory even before OK persists
        /// anything.
        /// </summary>
        private Settings settings;

        /// <summary>
        /// Each picker lists the keys of one Settings dictionary. Choosing a key puts the mapped
        /// URL into the matching entry and into settings, except the "URL PERSONALIZADA" key, which
        /// unlocks the entry for free text.
        /// </summary>
        private Picker pickerUrlColumnasJugadas = new Picker { Title = "Seleccione la url de las columnas jugadas", VerticalOptions = LayoutOptions.CenterAndExpand },
                      pickerUrlPorcentajeLAE = new Picker { Title = "Seleccione url Porcentajes LAE", VerticalOptions = LayoutOptions.CenterAndExpand },
                      pickerUrlPorcentajeBF = new Picker { Title = "Seleccione url Porcentajes BetFair", VerticalOptions = LayoutOptions.CenterAndExpand };

        /// <summary>
        /// The numeric entries have a fixed narrow width. All entries are placed into the grid by
        /// Inicializaciones, and their contents come from RecuperarDatos.
        /// </summary>
        private Entry entryUrlColumnasJugadas = new Entry() { Placeholder = "Url Columnas Jugadas" },
                     entryUrlDatosJornada = new Entry() { Placeholder = "Url Datos Jornada" },
                     entryUrlPorcentajeLAE = new Entry() { Placeholder = "Url Porcentaje LAE" },
                     entryUrlPorcentajeBF = new Entry() { Placeholder = "Url Porcentaje BF" },
                     entryUrlDatosUsuarios = new Entry() { Placeholder = "Url Datos Usuarios" },
                     entrySignosNoJugados = new Entry() { Placeholder = "Incompletar columna ganadora", Keyboard = Keyboard.Numeric, WidthRequest = 45 },
                     entryHoras = new Entry() { Placeholder = "Hora", Keyboard = Keyboard.Numeric, WidthRequest = 45 },
                     entryMinutos = new Entry() { Placeholder = "Minuto", Keyboard = Keyboard.Numeric, WidthRequest = 45 },
                     entryUser = new Entry() { Placeholder = "Usuario" },
                     entryPassword = new Entry() { Placeholder = "Contraseña", IsPassword = true };
        private Button btnOk = new Button {  Text = "OK" };

        private Label lScraping = new Label { Text = "Scraping", VerticalOptions = LayoutOptions.Center, HorizontalOptions=LayoutOptions.End };

        /// <summary>
        /// Resources are assigned before InitializeComponent so that style lookups in the XAML can
        /// resolve. InitializeComponent must run before Inicializaciones, which adds children to
        /// the XAML-defined GridSettings. RecuperarDatos runs last, so its entry values overwrite
        /// any text the picker handlers wrote during initialisation.
        /// </summary>
        public SettingsPage(Settings settings)
        {
            this.settings = settings;
            Resources = new EstilosPage().Resources;
            InitializeComponent();

            Inicializaciones();

            RecuperarDatos();
        }

        /// <summary>
        /// Builds the pickers, the grid and the event wiring. The constructor calls it exactly
        /// once, before RecuperarDatos.
        /// </summary>
        public void Inicializaciones()
        {

            // seleccion ends up as the last key whose URL equals the stored one. If no key
            // matches, it stays "", which is not an item, so the picker keeps SelectedIndex -1 and
            // the handler treats the stored URL as custom.
            string seleccion = "";
            foreach (string key in Settings.DiccionarioNameToUrlColsJugs().Keys)
            {
                pickerUrlColumnasJugadas.Items.Add(key);

                if (Settings.DiccionarioNameToUrlColsJugs()[key] == settings.UrlColumnasJugadas)
                {
                    seleccion = key;
                }
            }
            pickerUrlColumnasJugadas.SelectedItem = seleccion;

            seleccion = "";
            foreach (string key in Settings.DiccionarioNameToUrlPorcentajeLAE().Keys)
            {
                pickerUrlPorcentajeLAE.Items.Add(key);

                if (Settings.DiccionarioNameToUrlPorcentajeLAE()[key] == settings.UrlPorcentajeLAE)
                {
                    seleccion = key;
                }
            }
            pickerUrlPorcentajeLAE.SelectedItem = seleccion;

            seleccion = "";
            foreach (string key in Settings.DiccionarioNameToUrlPorcentajeBF().Keys)
            {
                pickerUrlPorcentajeBF.Items.Add(key);

                if (Settings.DiccionarioNameToUrlPorcentajeBF()[key] == settings.UrlPorcentajeBF)
                {
                    seleccion = key;
                }
            }
            pickerUrlPorcentajeBF.SelectedItem = seleccion;

            // Placement starts at row 1, and row 0 is left untouched here. Each label sits in
            // column 0 with its control in column 1. The free-text URL entries take their own row
            // under their picker and span both columns (left 0, right 2, top numRow, bottom numRow
            // + 1).
            int numRow = 1;
            GridSettings.Children.Add(new Label { Text = "Usuario:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, numRow);
            GridSettings.Children.Add(entryUser, 1, numRow);

            numRow++;
            GridSettings.Children.Add(new Label { Text = "Contraseña:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, numRow);
            GridSettings.Children.Add(entryPassword, 1, numRow);

            numRow++;
            GridSettings.Children.Add(new Label { Text = "Columnas Jugadas:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, numRow);
            GridSettings.Children.Add(pickerUrlColumnasJugadas, 1, numRow);
            numRow++;
            GridSettings.Children.Add(entryUrlColumnasJugadas, 0, 2, numRow, numRow + 1);
            
            numRow++;
            GridSettings.Children.Add(new Label { Text = "Url Datos Jornada:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, numRow);
            GridSettings.Children.Add(entryUrlDatosJornada, 1, numRow);

            numRow++;
            GridSettings.Children.Add(new Label { Text = "Url Porcentajes LAE:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, numRow);
            GridSettings.Children.Add(pickerUrlPorcentajeLAE, 1, numRow);
            numRow++;
            GridSettings.Children.Add(entryUrlPorcentajeLAE, 0, 2, numRow, numRow + 1);

            numRow++;
            GridSettings.Children.Add(new Label { Text = "Url Porcentajes BF:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, numRow);
            GridSettings.Children.Add(pickerUrlPorcentajeBF, 1, numRow);
            numRow++;
            GridSettings.Children.Add(entryUrlPorcentajeBF, 0, 2, numRow, numRow + 1);

            numRow++;
            GridSettings.Children.Add(new Label { Text = "Url Datos Usuarios:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, numRow);
            GridSettings.Children.Add(entryUrlDatosUsuarios, 1, numRow);

            numRow++;
            GridSettings.Children.Add(new Label { Text = "Signos no jugados:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, numRow);
            GridSettings.Children.Add(entrySignosNoJugados, 1, numRow);

            numRow++;
            GridSettings.Children.Add(new Label { Text = "Hora:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, numRow);
            GridSettings.Children.Add(entryHoras, 1, numRow);

            numRow++;
            GridSettings.Children.Add(new Label { Text = "Minutos:", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End }, 0, numRow);
            GridSettings.Children.Add(entryMinutos, 1, numRow);
            
            numRow++;
            // The post-increment puts the label on the current row and moves numRow on, so the OK
            // button gets the next row and spans both columns.
            GridSettings.Children.Add(lScraping, 0, numRow++);

            GridSettings.Children.Add(btnOk, 0, 2, numRow, numRow + 1);
            numRow++;

            btnOk.Clicked += BtnOk_Clicked;

            pickerUrlColumnasJugadas.SelectedIndexChanged += PickerUrlColumnasJugadas_SelectedIndexChanged;
            pickerUrlPorcentajeLAE.SelectedIndexChanged += PickerUrlPorcentajeLAE_SelectedIndexChanged;
            pickerUrlPorcentajeBF.SelectedIndexChanged += PickerUrlPorcentajeBF_SelectedIndexChanged;
            entryPassword.TextChanged += EntryPassword_TextChanged;
            entryPassword.Completed += EntryPassword_Completed;
            
            entryPassword.Unfocused += EntryPassword_Unfocused;

            entryUser.Completed += EntryUser_Completed;

            
            // The handlers are called directly to sync the entries and settings with the initial
            // selection. They never read sender or e, so passing null is harmless.
            PickerUrlColumnasJugadas_SelectedIndexChanged(null, null);

            PickerUrlPorcentajeLAE_SelectedIndexChanged(null, null);
            PickerUrlPorcentajeBF_SelectedIndexChanged(null, null);
        }
        private void PickerUrlColumnasJugadas_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A SelectedIndex of -1 means the stored URL matched no key. In that case a null URL
            // is filled with the first key's URL, and a non-null stored URL is kept. Items[0]
            // throws if the dictionary has no keys.
            if (pickerUrlColumnasJugadas.SelectedIndex == -1)
            {
                settings.UrlColumnasJugadas ??= Settings.DiccionarioNameToUrlColsJugs()[pickerUrlColumnasJugadas.Items[0]];
            }
            else
            {
                // For the custom key, the URL is taken from whatever the entry holds and the entry
                // becomes editable. For any other key, the dictionary URL is shown in the entry
                // and the entry is locked, e.g. choosing key K writes Dictionary[K] to both
                // settings and the entry.
                if (pickerUrlColumnasJugadas.SelectedItem.ToString() == "URL PERSONALIZADA")
                {
                    settings.UrlColumnasJugadas = entryUrlColumnasJugadas.Text;
                    entryUrlColumnasJugadas.IsEnabled = true;
                }
                else
                {
                    settings.UrlColumnasJugadas = Settings.DiccionarioNameToUrlColsJugs()[pickerUrlColumnasJugadas.Items[pickerUrlColumnasJugadas.SelectedIndex]];
                    entryUrlColumnasJugadas.Text = settings.UrlColumnasJugadas;
                    entryUrlColumnasJugadas.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Same selection logic as the columns picker, applied to the BF picker, entry and URL.
        /// </summary>
        private void PickerUrlPorcentajeBF_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (pickerUrlPorcentajeBF.SelectedIndex == -1)
            {
                settings.UrlPorcentajeBF ??= Settings.DiccionarioNameToUrlPorcentajeBF()[pickerUrlPorcentajeBF.Items[0]];
            }
            else
            {
                if (pickerUrlPorcentajeBF.SelectedItem.ToString() == "URL PERSONALIZADA")
                {
                    settings.UrlPorcentajeBF = entryUrlPorcentajeBF.Text;
                    entryUrlPorcentajeBF.IsEnabled = true;
                }
                else
                {
                    settings.UrlPorcentajeBF = Settings.DiccionarioNameToUrlPorcentajeBF()[pickerUrlPorcentajeBF.Items[pickerUrlPorcentajeBF.SelectedIndex]];
                    entryUrlPorcentajeBF.Text = settings.UrlPorcentajeBF;
                    entryUrlPorcentajeBF.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Same selection logic as the columns picker, applied to the LAE picker, entry and URL.
        /// </summary>
        private void PickerUrlPorcentajeLAE_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (pickerUrlPorcentajeLAE.SelectedIndex == -1)
            {
                settings.UrlPorcentajeLAE ??= Settings.DiccionarioNameToUrlPorcentajeLAE()[pickerUrlPorcentajeLAE.Items[0]];
            }
            else
            {
                if (pickerUrlPorcentajeLAE.SelectedItem.ToString() == "URL PERSONALIZADA")
                {
                    settings.UrlPorcentajeLAE = entryUrlPorcentajeLAE.Text;
                    entryUrlPorcentajeLAE.IsEnabled = true;
                }
                else
                {
                    settings.UrlPorcentajeLAE = Settings.DiccionarioNameToUrlPorcentajeLAE()[pickerUrlPorcentajeLAE.Items[pickerUrlPorcentajeLAE.SelectedIndex]];
                    entryUrlPorcentajeLAE.Text = settings.UrlPorcentajeLAE;
                    entryUrlPorcentajeLAE.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// The flags are re-evaluated when the user entry completes, when the password entry loses
        /// focus, and on every password keystroke. The password Completed handler does nothing.
        /// </summary>
        private void EntryUser_Completed(object sender, System.EventArgs e)
        {
            ComprobarModoDebug();
        }
        private void EntryPassword_Unfocused(object sender, FocusEventArgs e)
        {
            ComprobarModoDebug();
        }
        private void EntryPassword_Completed(object sender, System.EventArgs e)
        {
        }
        private void EntryPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComprobarModoDebug();
        }
        /// <summary>
        /// The first test sets modoDebug only for one exact user/password pair. The second test
        /// enables modoSettings for any of four pairs (&amp;&amp; binds tighter than ||, so each
        /// line is one pair) or whenever modoDebug is set. Comparisons are exact and
        /// case-sensitive, and null text never matches.
        /// </summary>
        private void ComprobarModoDebug()
        {
            if(entryPassword.Text== "<DEBUG_PASSWORD_1>" && entryUser.Text == "admin_demo")
            {
                modoDebug = true;
            }
            else
            {
                modoDebug = false;
            }

            if(entryPassword.Text == "<SETTINGS_PASSWORD_1>" && entryUser.Text == "peldenix" ||
               entryPassword.Text == "<DEBUG_PASSWORD_2>" && entryUser.Text == "admin_demo" ||
               entryPassword.Text == "<SETTINGS_PASSWORD_1>" && entryUser.Text == "socio_demo" ||
               entryPassword.Text == "<SETTINGS_PASSWORD_2>" && entryUser.Text == "tecnico_demo" ||
               modoDebug == true)
            {
                modoSettings = true;
            }
            else
            {
                modoSettings = false;
            }

            // Only the input controls are toggled. The labels created inline in Inicializaciones
            // stay visible whatever the flags are.
            pickerUrlPorcentajeBF.IsVisible = modoSettings;
            pickerUrlPorcentajeLAE.IsVisible = modoSettings;
            pickerUrlColumnasJugadas.IsVisible = modoSettings;
            entryUrlColumnasJugadas.IsVisible = modoSettings;
            entryUrlDatosJornada.IsVisible = modoSettings;
            entryUrlPorcentajeLAE.IsVisible = modoSettings;
            entryUrlPorcentajeBF.IsVisible = modoSettings;
            entryUrlDatosUsuarios.IsVisible = modoSettings;


            entrySignosNoJugados.IsVisible = modoDebug;
            entryHoras.IsVisible = modoDebug;
            entryMinutos.IsVisible = modoDebug;
        }
        /// <summary>
        /// Copies the entries into settings, then persists them. PopModalAsync is not awaited, so
        /// the method returns before the page has finished closing.
        /// </summary>
        private void BtnOk_Clicked(object sender, System.EventArgs e)
        {
            GuardarDatos();

            App.DAUtil_Settings.EditSettings(settings);

            // Accepts 0 through 14 inclusive. For example "3" sets 3, while "15" or non-numeric
            // text leaves the current value.
            if (int.TryParse(entrySignosNoJugados.Text, out int signos) && signos >= 0 && signos <= 14)
                settings.NoJugadosForzados = signos;

            Navigation.PopModalAsync();
        }
        /// <summary>
        /// Assigning entryPassword.Text already fires TextChanged, which the earlier
        /// Inicializaciones wired to ComprobarModoDebug. The explicit call also covers the case
        /// where the text does not change. Either way the visibility matches the saved credentials
        /// before the user types anything.
        /// </summary>
        private void RecuperarDatos()
        {
            entryUser.Text = settings.Usuario;
            entryPassword.Text = settings.Password;
            ComprobarModoDebug();

            entryUrlColumnasJugadas.Text = settings.UrlColumnasJugadas;
            entryUrlDatosJornada.Text = settings.UrlDatosJornada;
            entryUrlPorcentajeLAE.Text = settings.UrlPorcentajeLAE;
            entryUrlPorcentajeBF.Text = settings.UrlPorcentajeBF;
            entryUrlDatosUsuarios.Text = settings.UrlDatosUsuarios;
            entrySignosNoJugados.Text = settings.NoJugadosForzados.ToString();

            entryHoras.Text = settings.Hora.ToString();
            entryMinutos.Text = settings.Minutos.ToString();
        }
        /// <summary>
        /// Null or empty entries leave the stored value unchanged, so a setting can't be cleared to
        /// empty here. The user name is stored in lowercase, while ComprobarModoDebug compares the
        /// raw text.
        /// </summary>
        private void GuardarDatos()
        {
            if (!string.IsNullOrEmpty(entryUser.Text)) settings.Usuario = entryUser.Text.ToLower();
            if (!string.IsNullOrEmpty(entryPassword.Text)) settings.Password = entryPassword.Text;

            if (!string.IsNullOrEmpty(entryUrlColumnasJugadas.Text)) settings.UrlColumnasJugadas = entryUrlColumnasJugadas.Text;
            if (!string.IsNullOrEmpty(entryUrlDatosJornada.Text)) settings.UrlDatosJornada = entryUrlDatosJornada.Text;
            if (!string.IsNullOrEmpty(entryUrlPorcentajeLAE.Text)) settings.UrlPorcentajeLAE = entryUrlPorcentajeLAE.Text;
            if (!string.IsNullOrEmpty(entryUrlPorcentajeBF.Text)) settings.UrlPorcentajeBF = entryUrlPorcentajeBF.Text;
            if (!string.IsNullOrEmpty(entryUrlDatosUsuarios.Text)) settings.UrlDatosUsuarios = entryUrlDatosUsuarios.Text;
            // int.TryParse keeps the old value on text that isn't numeric. The range check at the
            // end of this method then resets anything outside 0 through 14 to 0, e.g. 20 becomes
            // 0.
            if (int.TryParse(entrySignosNoJugados.Text, out int signos)) settings.NoJugadosForzados = signos;

            if (int.TryParse(entryHoras.Text, out int hora)) settings.Hora = hora;
            if (int.TryParse(entryMinutos.Text, out int minutos)) settings.Minutos = minutos;

            if (settings.NoJugadosForzados < 0 || settings.NoJugadosForzados > 14)
            {
                settings.NoJugadosForzados = 0;
            }
        }

        #region Scraping

        /// <summary>
        /// Loads the page synchronously with HtmlWeb.Load and walks the rows of the table with
        /// class "results". Rows numbered below 15 each add one character. A row numbered 15 or
        /// more adds the two-character result from marcadorP15ToSigno. Two strings are built in
        /// parallel and only cadenaP15 is returned. The result is "" when the table is not found.
        /// </summary>
        public string WebScraping()
        {
            string url = "https://www.quiniela15.com/resultados-quiniela/9";
            string cadenaP14 = "", cadenaP15 = "";
            string M, S;

            var webGet = new HtmlWeb();
            var indexResultadoP15 = webGet.LoadFromWebAsync(url);
            HtmlDocument doc = webGet.Load(url);

            var NodesGanadores = doc.DocumentNode.SelectNodes("//table[@class='results']/tbody/tr");
            string titulo=  doc.DocumentNode.SelectSingleNode("//div[@class='title_results_quiniela one']/h1")?.InnerText;
            System.Console.WriteLine("TITULO: "+titulo);
            if (NodesGanadores != null)
            {
                foreach (HtmlNode item in NodesGanadores)
                {
                    // Each row's inner HTML is reparsed into its own document, so the "//td/span"
                    // query searches only that row. TDGanador[0] is expected to hold the score and
                    // TDGanador[1] the sign or result. The code indexes both, so a row with fewer
                    // than two spans throws.
                    HtmlDocument doc2 = new HtmlDocument();
                    doc2.LoadHtml(item.InnerHtml);
                    var TDGanador = doc2.DocumentNode.SelectNodes("//td/span");

                    if (TDGanador != null)
                    {
                        // This assumes every row with spans has a td of class tnum with a bold
                        // child. int.Parse throws if its text is not numeric.
                        string tNum = item.SelectSingleNode("td[@class='tnum']/b").InnerText;

                        System.Console.WriteLine("tNum: " + tNum);
                        if (int.Parse(tNum) < 15)
                        {
                            System.Console.WriteLine("Text X: " + TDGanador[0].InnerHtml);
                            System.Console.WriteLine(">" + TDGanador[1].InnerHtml);

                            // A "-" in the first span means a score is present. If the second span
                            // already holds 1, X or 2, both strings take that sign. Otherwise
                            // cadenaP14 gets "-" and cadenaP15 gets the sign derived from the
                            // score, e.g. "2-1" gives "1".
                            if (TDGanador[0].InnerHtml.Contains("-"))
                            {
                                M = TDGanador[1].InnerText.Replace(" ", "");
                                S = TDGanador[0].InnerText.Replace(" ", "");
                                M = M.Replace("\n", "");
                                S = S.Replace("\n", "");
                                if (M == "1" || M == "X" || M == "2")
                                {
                                    cadenaP14 = cadenaP14 + M;
                                    cadenaP15 = cadenaP15 + M;
                                }
                                else
                                {
                                    cadenaP14 = cadenaP14 + "-";
                                    cadenaP15 = cadenaP15 + marcadorToSigno(S.Replace(" ", ""));
                                }

                            }
                            else
                            {
                                // With no score in the first span, both strings get "-" as a
                                // placeholder for this match.
                                cadenaP14 = cadenaP14 + "-";
                                cadenaP15 = cadenaP15 + "-";
                            }

                        }
                        else
                        {
                            System.Console.WriteLine("Text 15: " + TDGanador[0].InnerHtml);
                            System.Console.WriteLine(">" + TDGanador[1].InnerHtml);
                            // For the last row, the second span's inner HTML (spaces and newlines
                            // removed) is read as a score. marcadorP15ToSigno turns it into two
                            // characters, and a value without "-" adds "-" to both strings
                            // instead.
                            M = (TDGanador[1].InnerHtml).Replace(" ", "");
                            M = M.Replace("\n", "");

                            if (M.Contains("-"))
                            {
                                if (M.Contains("-"))
                                {
                                    cadenaP14 = cadenaP14 + marcadorP15ToSigno(M);
                                    cadenaP15 = cadenaP15 + marcadorP15ToSigno(M);
                                }
                                else
                                {
                                    cadenaP14 = cadenaP14 + "-";
                                    cadenaP15 = cadenaP15 + marcadorP15ToSigno(M);

                                }
                            }
                            else
                            {
                                cadenaP14 = cadenaP14 + "-";
                                cadenaP15 = cadenaP15 + "-";

                            }
                        }
                    }
                }
            }
            else
                System.Console.WriteLine("No hay datos");

            return cadenaP15;
        }
        /// <summary>
        /// Spaces are stripped first. Without a "-" the result is "?", and anything longer than
        /// three characters, e.g. "10-2", gives "*". Otherwise the digits at positions 0 and 2 are
        /// compared: "3-1" gives "1", "0-0" gives "X" and "1-2" gives "2". int.Parse throws if
        /// either position is not a digit.
        /// </summary>
        public string marcadorToSigno(string marcador)
        {
            string marcaSigno = marcador.Replace(" ", "");
            marcador = marcador.Trim();
            if (!marcaSigno.Contains("-"))
                return "?";
            if (marcaSigno.Length > 3)
                return "*";

            int num1 = int.Parse((marcaSigno).Substring(0, 1));
            int num2 = int.Parse((marcaSigno).Substring(2, 1));
            if (num1 > num2)
                return "1";
            if (num1 == num2)
                return "X";
            if (num1 < num2)
                return "2";

            else
                return "?";
        }
        /// <summary>
        /// Maps each side of a three-character score separately. Digits 0 to 2 are kept, larger
        /// digits become "M", and an "M" passes through. For example "3-1" gives "M1" and "0-2"
        /// gives "02". The fallbacks "??" (no "-") and "**" (longer than three characters) keep the
        /// two-character width of the output, and a side that is neither a digit nor "M" makes
        /// int.Parse throw.
        /// </summary>
        public string marcadorP15ToSigno(string marcador)
        {
            string marcaSigno = marcador.Replace(" ", "");
            marcador = marcador.Trim();

            if (!marcaSigno.Contains("-"))
                return "??";
            if (marcaSigno.Length > 3)
                return "**";

            string num1 = (marcaSigno).Substring(0, 1);
            if (num1 != "M" && (int.Parse(num1)) > 2)
                num1 = "M";

            string num2 = (marcaSigno).Substring(2, 1);
            if (num2 != "M" && (int.Parse(num2)) > 2)
                num2 = "M";

            return num1 + num2;
        }
        #endregion
    }
}
