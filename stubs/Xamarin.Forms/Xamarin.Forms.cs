// Stand-in for Xamarin.Forms (not served here): a plain, headless object model with only the members that
// Peldenix calls, and the few that a host calls (Layout, Button.SendClicked, Navigation.ModalStack).
// It draws nothing; animations end at once. Written from its callers, not from the maker's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public sealed class BindableProperty
    {
        internal BindableProperty(string nombre) { PropertyName = nombre; }

        public string PropertyName { get; }
    }

    public class BindableObject
    {
        readonly Dictionary<string, object> valores = new Dictionary<string, object>();
        readonly HashSet<string> locales = new HashSet<string>();

        internal T Leer<T>(T defecto = default, [CallerMemberName] string nombre = null)
        {
            return valores.TryGetValue(nombre, out object valor) ? (T)valor : defecto;
        }

        internal void Poner(object valor, [CallerMemberName] string nombre = null)
        {
            valores[nombre] = valor;
            locales.Add(nombre);
        }

        // Un estilo no pisa lo que el elemento fijó por sí mismo.
        internal void PonerDeEstilo(string nombre, object valor)
        {
            if (!locales.Contains(nombre)) valores[nombre] = valor;
        }
    }

    public class Element : BindableObject
    {
        readonly Dictionary<string, object> nombres = new Dictionary<string, object>();

        public string ClassId { get => Leer<string>(); set => Poner(value); }

        internal void RegistrarNombre(string nombre, object elemento) { nombres[nombre] = elemento; }

        public T FindByName<T>(string name)
        {
            return nombres.TryGetValue(name, out object elemento) ? (T)elemento : default;
        }
    }

    public class VisualElement : Element
    {
        public static readonly BindableProperty BackgroundColorProperty = new BindableProperty(nameof(BackgroundColor));

        ResourceDictionary recursos;

        public ResourceDictionary Resources { get => recursos ?? (recursos = new ResourceDictionary()); set => recursos = value; }
        public bool IsVisible { get => Leer(true); set => Poner(value); }
        public bool IsEnabled { get => Leer(true); set => Poner(value); }
        public double Opacity { get => Leer(1.0); set => Poner(value); }
        public Color BackgroundColor { get => Leer(Color.Default); set => Poner(value); }
        public double Rotation { get => Leer(0.0); set => Poner(value); }
        public double Scale { get => Leer(1.0); set => Poner(value); }
        public double TranslationX { get => Leer(0.0); set => Poner(value); }
        public double TranslationY { get => Leer(0.0); set => Poner(value); }
        public double WidthRequest { get => Leer(-1.0); set => Poner(value); }
        public double Width { get => Leer(-1.0); private set => Poner(value); }
        public double Height { get => Leer(-1.0); private set => Poner(value); }

        public Style Style
        {
            get => Leer<Style>();
            set
            {
                // Assigning another Style, or null, leaves the old style's values in place here;
                // Xamarin.Forms unapplies the previous style first.
                Poner(value);
                foreach (Setter setter in value?.Setters ?? new List<Setter>())
                {
                    PonerDeEstilo(setter.Property.PropertyName, setter.Value);
                }
            }
        }

        public INavigation Navigation => Application.Current.navegacion;

        public event EventHandler<FocusEventArgs> Unfocused;

        // Lo que hace el anfitrión al dar tamaño a la página.
        public void Layout(Rectangle bounds)
        {
            // Only Width and Height are kept; this stub drops the X and Y of bounds, which
            // Xamarin.Forms also stores as the element's position.
            if (bounds.Width == Width && bounds.Height == Height) return;
            Width = bounds.Width;
            Height = bounds.Height;
            OnSizeAllocated(Width, Height);
        }

        protected virtual void OnSizeAllocated(double width, double height) { }

        /// <summary>
        /// Sets the value at once and ignores length and easing, as FadeTo and TranslateTo below
        /// also do; Xamarin.Forms animates over length milliseconds, so here no await ever waits.
        /// </summary>
        public Task<bool> RotateTo(double rotation, uint length = 250, Easing easing = null)
        {
            Rotation = rotation;
            return Task.FromResult(false);
        }

        public Task<bool> FadeTo(double opacity, uint length = 250, Easing easing = null)
        {
            Opacity = opacity;
            return Task.FromResult(false);
        }

        public Task<bool> TranslateTo(double x, double y, uint length = 250, Easing easing = null)
        {
            TranslationX = x;
            TranslationY = y;
            return Task.FromResult(false);
        }

        /// <summary>
        /// Does nothing, since no animation runs here; in Xamarin.Forms it aborts the element's
        /// running animations.
        /// </summary>
        public void CancelAnimations() { }
    }

    public class View : VisualElement
    {
        public Thickness Margin { get => Leer<Thickness>(); set => Poner(value); }
        public LayoutOptions HorizontalOptions { get => Leer(LayoutOptions.Fill); set => Poner(value); }
        public LayoutOptions VerticalOptions { get => Leer(LayoutOptions.Fill); set => Poner(value); }
    }

    public abstract class Layout : View { }

    public class StackLayout : Layout
    {
        public IList<View> Children { get; } = new List<View>();
    }

    public class Grid : Layout
    {
        public GridList Children { get; } = new GridList();
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
        public double RowSpacing { get; set; } = 6;
        public double ColumnSpacing { get; set; } = 6;

        public static void SetRow(BindableObject bindable, int value) { bindable.Poner(value, "Grid.Row"); }
        public static void SetColumn(BindableObject bindable, int value) { bindable.Poner(value, "Grid.Column"); }
        public static void SetRowSpan(BindableObject bindable, int value) { bindable.Poner(value, "Grid.RowSpan"); }
        public static void SetColumnSpan(BindableObject bindable, int value) { bindable.Poner(value, "Grid.ColumnSpan"); }
        public static int GetRow(BindableObject bindable) { return bindable.Leer(0, "Grid.Row"); }
        public static int GetColumn(BindableObject bindable) { return bindable.Leer(0, "Grid.Column"); }

        // Los hijos guardan el orden en que se añaden: el código lee las celdas por índice.
        public class GridList : List<View>
        {
            /// <summary>
            /// No range check here: Xamarin.Forms throws ArgumentOutOfRangeException for a negative
            /// left or top, and in the five-argument Add also for right &lt;= left or bottom &lt;=
            /// top.
            /// </summary>
            public void Add(View view, int left, int top)
            {
                SetColumn(view, left);
                SetRow(view, top);
                Add(view);
            }

            public void Add(View view, int left, int right, int top, int bottom)
            {
                Add(view, left, top);
                SetColumnSpan(view, right - left);
                SetRowSpan(view, bottom - top);
            }
        }
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; } = GridLength.Star;
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; } = GridLength.Star;
    }

    public class Label : View
    {
        public static readonly BindableProperty FontSizeProperty = new BindableProperty(nameof(FontSize));
        public static readonly BindableProperty TextColorProperty = new BindableProperty(nameof(TextColor));

        public string Text { get => Leer<string>(); set => Poner(value); }
        public Color TextColor { get => Leer(Color.Default); set => Poner(value); }
        public double FontSize { get => Leer(14.0); set => Poner(value); }
        public string FontFamily { get => Leer<string>(); set => Poner(value); }
        public FontAttributes FontAttributes { get => Leer<FontAttributes>(); set => Poner(value); }
        public TextAlignment HorizontalTextAlignment { get => Leer<TextAlignment>(); set => Poner(value); }
    }

    public class Image : View
    {
        public ImageSource Source { get => Leer<ImageSource>(); set => Poner(value); }
        public Aspect Aspect { get => Leer<Aspect>(); set => Poner(value); }
    }

    public class Button : View
    {
        public string Text { get => Leer<string>(); set => Poner(value); }
        public int CornerRadius { get => Leer(-1); set => Poner(value); }

        public event EventHandler Clicked;

        // Lo que hace el anfitrión cuando el usuario pulsa el botón.
        public void SendClicked()
        {
            if (IsEnabled) Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Entry : View
    {
        public string Placeholder { get => Leer<string>(); set => Poner(value); }
        public Keyboard Keyboard { get => Leer(Keyboard.Default); set => Poner(value); }
        public bool IsPassword { get => Leer(false); set => Poner(value); }

        /// <summary>
        /// Nothing here raises Completed: unlike Xamarin.Forms, this Entry has no SendCompleted for
        /// a host to call.
        /// </summary>
        public string Text
        {
            get => Leer<string>();
            set
            {
                string anterior = Text;
                Poner(value);
                if (anterior != value) TextChanged?.Invoke(this, new TextChangedEventArgs(anterior, value));
            }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler Completed;
    }

    public class Picker : View
    {
        public string Title { get => Leer<string>(); set => Poner(value); }
        public IList<string> Items { get; } = new List<string>();

        public int SelectedIndex
        {
            get => Leer(-1);
            set
            {
                // Any index is stored as given; Xamarin.Forms clamps it to the range -1 to
                // Items.Count - 1, so here an index past the end makes SelectedItem throw.
                if (value == SelectedIndex) return;
                Poner(value);
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object SelectedItem
        {
            get => SelectedIndex < 0 ? null : Items[SelectedIndex];
            set => SelectedIndex = Items.IndexOf(value as string);
        }

        public event EventHandler SelectedIndexChanged;
    }

    public class Page : VisualElement { }

    public class ContentPage : Page
    {
        public View Content { get; set; }
    }

    public class Application : Element
    {
        internal readonly Navegacion navegacion = new Navegacion();

        public Application() { Current = this; }

        public static Application Current { get; set; }
        public Page MainPage { get; set; }
    }

    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        Task PushModalAsync(Page page);
        Task<Page> PopModalAsync();
    }

    class Navegacion : INavigation
    {
        readonly List<Page> pila = new List<Page>();

        public IReadOnlyList<Page> ModalStack => pila.AsReadOnly();

        /// <summary>
        /// Only records the page: nothing is shown and the page gets no appearing call, unlike
        /// Xamarin.Forms.
        /// </summary>
        public Task PushModalAsync(Page page)
        {
            pila.Add(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            Page arriba = pila.Last();
            pila.RemoveAt(pila.Count - 1);
            return Task.FromResult(arriba);
        }
    }

    public class Style
    {
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    public class ResourceDictionary : Dictionary<string, object> { }

    public abstract class ImageSource
    {
        /// <summary>
        /// Every string becomes a FileImageSource here; Xamarin.Forms turns an absolute non-file
        /// URI into a UriImageSource instead.
        /// </summary>
        public static implicit operator ImageSource(string file) { return new FileImageSource { File = file }; }
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
        public override string ToString() { return File; }
    }

    public class Easing { }

    public class Keyboard
    {
        public static Keyboard Default { get; } = new Keyboard();
        public static Keyboard Numeric { get; } = new Keyboard();
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }

        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    public class FocusEventArgs : EventArgs { }

    public static class Device
    {
        public const string Android = "Android";
        /// <summary>
        /// Fixed at "Headless", so a comparison with Device.Android is always false, whereas
        /// Xamarin.Forms reports the real platform name.
        /// </summary>
        public static string RuntimePlatform => "Headless";
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }

        public Type Implementor { get; }
    }

    // Una instancia por tipo, tomada de los [assembly: Dependency(typeof(...))] de los ensamblados cargados.
    public static class DependencyService
    {
        static readonly Dictionary<Type, object> instancias = new Dictionary<Type, object>();

        public static T Get<T>() where T : class
        {
            lock (instancias)
            {
                if (!instancias.TryGetValue(typeof(T), out object instancia))
                {
                    Type tipo = AppDomain.CurrentDomain.GetAssemblies()
                        .SelectMany(a => a.GetCustomAttributes<DependencyAttribute>())
                        .Select(d => d.Implementor)
                        .FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
                    if (tipo == null) return null;
                    instancias[typeof(T)] = instancia = Activator.CreateInstance(tipo);
                }
                return (T)instancia;
            }
        }
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }

        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public static GridLength Star => new GridLength(1, GridUnitType.Star);
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);

        public double Value { get; }
        public GridUnitType GridUnitType { get; }

        public static implicit operator GridLength(double absoluteValue) { return new GridLength(absoluteValue); }
    }

    public struct Thickness
    {
        public Thickness(double uniformSize) { Left = Top = Right = Bottom = uniformSize; }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }

        public static implicit operator Thickness(double uniformSize) { return new Thickness(uniformSize); }
    }

    public struct Rectangle
    {
        public Rectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            Alignment = alignment;
            Expands = expands;
        }

        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);

        public LayoutAlignment Alignment { get; }
        public bool Expands { get; }
    }

    public enum TextAlignment { Start, Center, End }

    [Flags]
    public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }

    public enum Aspect { AspectFit, AspectFill, Fill }

    public struct Color : IEquatable<Color>
    {
        public Color(double r, double g, double b, double a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public static readonly Color Default = new Color(-1, -1, -1, -1);
        public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
        public static readonly Color Black = FromHex("#000000");
        public static readonly Color White = FromHex("#FFFFFF");
        public static readonly Color Gray = FromHex("#808080");
        public static readonly Color LightGray = FromHex("#D3D3D3");
        public static readonly Color Silver = FromHex("#C0C0C0");
        public static readonly Color Pink = FromHex("#FFC0CB");
        public static readonly Color WhiteSmoke = FromHex("#F5F5F5");
        public static readonly Color Red = FromHex("#FF0000");
        public static readonly Color DarkRed = FromHex("#8B0000");
        public static readonly Color IndianRed = FromHex("#CD5C5C");
        public static readonly Color Orange = FromHex("#FFA500");
        public static readonly Color Goldenrod = FromHex("#DAA520");
        public static readonly Color SaddleBrown = FromHex("#8B4513");
        public static readonly Color Green = FromHex("#008000");
        public static readonly Color LightGreen = FromHex("#90EE90");
        public static readonly Color YellowGreen = FromHex("#9ACD32");
        public static readonly Color GreenYellow = FromHex("#ADFF2F");
        public static readonly Color Aqua = FromHex("#00FFFF");
        public static readonly Color RoyalBlue = FromHex("#4169E1");
        public static readonly Color DarkViolet = FromHex("#9400D3");

        public static Color FromRgb(int r, int g, int b) { return FromRgba(r, g, b, 255); }

        public static Color FromRgba(int r, int g, int b, int a) { return new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0); }

        // #RGB, #RRGGBB o #AARRGGBB
        public static Color FromHex(string hex)
        {
            // Only 3, 6 and 8 digits are read and any other length throws; Xamarin.Forms also
            // reads a 4-digit #ARGB and returns Color.Default for a length it cannot read.
            string cifras = hex.TrimStart('#');
            if (cifras.Length == 3) cifras = string.Concat(cifras.Select(c => new string(c, 2)));
            if (cifras.Length == 6) cifras = "FF" + cifras;
            int Byte(int i) => int.Parse(cifras.Substring(i, 2), NumberStyles.HexNumber);
            return FromRgba(Byte(2), Byte(4), Byte(6), Byte(0));
        }

        public bool Equals(Color other) { return R == other.R && G == other.G && B == other.B && A == other.A; }
        public override bool Equals(object obj) { return obj is Color other && Equals(other); }
        public override int GetHashCode() { return (R, G, B, A).GetHashCode(); }
        public static bool operator ==(Color a, Color b) { return a.Equals(b); }
        public static bool operator !=(Color a, Color b) { return !a.Equals(b); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[Color: A={0}, R={1}, G={2}, B={3}]", A, R, G, B);
        }
    }
}
