// Stand-in for Xamarin.Forms.Xaml (not served here): LoadFromXaml reads the page's own .xaml, embedded in the
// page's assembly, and builds it on the headless object model: elements, attributes, property elements,
// Grid.Row/Column/RowSpan/ColumnSpan, x:Name, x:Key, {StaticResource} and Clicked="Handler".
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    /// <summary>
    /// Builds a page from its embedded .xaml by reflection. LoadFromXaml finds the resource whose
    /// x:Class matches the calling type. Cargador then walks the elements recursively, setting
    /// attributes, adding children and binding event handlers to methods of the root page.
    /// </summary>
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// This stub discards the option, while the Xamarin.Forms attribute keeps it in its
        /// XamlCompilationOptions property.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }

    public static class Extensions
    {
        const string NsForms = "http://xamarin.com/schemas/2014/forms";
        const string NsX = "http://schemas.microsoft.com/winfx/2009/xaml";

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            Assembly ensamblado = callingType.Assembly;
            foreach (string recurso in ensamblado.GetManifestResourceNames().Where(n => n.EndsWith(".xaml")))
            {
                XElement raiz;
                using (var flujo = ensamblado.GetManifestResourceStream(recurso)) raiz = XDocument.Load(flujo).Root;
                if ((string)raiz.Attribute(XName.Get("Class", NsX)) == callingType.FullName)
                {
                    new Cargador((Element)(object)view, ensamblado).Rellenar(view, raiz);
                    return view;
                }
            }
            throw new InvalidOperationException("No hay XAML para " + callingType.FullName);
        }

        class Cargador
        {
            readonly Element raiz;
            readonly Assembly ensamblado;

            public Cargador(Element raiz, Assembly ensamblado)
            {
                this.raiz = raiz;
                this.ensamblado = ensamblado;
            }

            public void Rellenar(object objeto, XElement elemento)
            {
                foreach (XAttribute atributo in elemento.Attributes().Where(a => !a.IsNamespaceDeclaration))
                {
                    Atributo(objeto, atributo);
                }

                foreach (XElement hijo in elemento.Elements())
                {
                    int punto = hijo.Name.LocalName.IndexOf('.');
                    if (punto < 0)
                    {
                        Anadir(objeto, null, hijo);
                        continue;
                    }

                    PropertyInfo propiedad = objeto.GetType().GetProperty(hijo.Name.LocalName.Substring(punto + 1));
                    foreach (XElement valor in hijo.Elements())
                    {
                        Anadir(objeto, propiedad, valor);
                    }
                }
            }

            void Anadir(object objeto, PropertyInfo propiedad, XElement hijo)
            {
                object destino = propiedad == null ? objeto : propiedad.GetValue(objeto);
                string clave = (string)hijo.Attribute(XName.Get("Key", NsX));

                if (destino is Style estilo && hijo.Name.LocalName == nameof(Setter))
                {
                    PropertyInfo clr = estilo.TargetType.GetProperty((string)hijo.Attribute("Property"));
                    estilo.Setters.Add(new Setter
                    {
                        Property = (BindableProperty)estilo.TargetType.GetField(clr.Name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null),
                        Value = Convertir((string)hijo.Attribute("Value"), clr.PropertyType)
                    });
                    return;
                }

                object valor = Activator.CreateInstance(Tipo(hijo.Name));
                Rellenar(valor, hijo);

                if (destino is ResourceDictionary recursos) recursos[clave] = valor;
                else if (destino is IList lista) lista.Add(valor);
                else if (destino is Layout) ((IList)destino.GetType().GetProperty("Children").GetValue(destino)).Add(valor);
                else (propiedad ?? objeto.GetType().GetProperty(nameof(ContentPage.Content))).SetValue(objeto, valor);
            }

            void Atributo(object objeto, XAttribute atributo)
            {
                string nombre = atributo.Name.LocalName;
                if (atributo.Name.NamespaceName == NsX)
                {
                    if (nombre == "Name") raiz.RegistrarNombre(atributo.Value, objeto);
                    return;
                }

                int punto = nombre.IndexOf('.');
                if (punto >= 0)
                {
                    MethodInfo poner = Tipo(XName.Get(nombre.Substring(0, punto), NsForms)).GetMethod("Set" + nombre.Substring(punto + 1));
                    poner.Invoke(null, new[] { objeto, Convertir(atributo.Value, poner.GetParameters()[1].ParameterType) });
                    return;
                }

                EventInfo evento = objeto.GetType().GetEvent(nombre);
                if (evento != null)
                {
                    MethodInfo manejador = raiz.GetType().GetMethod(atributo.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    evento.AddEventHandler(objeto, Delegate.CreateDelegate(evento.EventHandlerType, raiz, manejador));
                    return;
                }

                PropertyInfo propiedad = objeto.GetType().GetProperty(nombre);
                propiedad.SetValue(objeto, Convertir(atributo.Value, propiedad.PropertyType));
            }

            object Convertir(string texto, Type tipo)
            {
                if (texto.StartsWith("{StaticResource "))
                {
                    // This stub looks up {StaticResource} only in the root page's own Resources,
                    // while Xamarin.Forms also searches parent elements and the application's
                    // resources.
                    return raiz is VisualElement visual ? visual.Resources[texto.Substring(16).TrimEnd('}').Trim()] : null;
                }
                if (tipo == typeof(string) || tipo == typeof(object)) return texto;
                if (tipo.IsEnum) return Enum.Parse(tipo, texto);
                if (tipo.IsPrimitive) return Convert.ChangeType(texto, tipo, CultureInfo.InvariantCulture);
                if (tipo == typeof(Type)) return Tipo(XName.Get(texto, NsForms));
                if (tipo == typeof(ImageSource)) return (ImageSource)texto;
                if (tipo == typeof(GridLength))
                {
                    if (texto == "Auto") return GridLength.Auto;
                    if (!texto.EndsWith("*")) return new GridLength(double.Parse(texto, CultureInfo.InvariantCulture));
                    return new GridLength(texto == "*" ? 1 : double.Parse(texto.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
                }

                // Valores con nombre (Color.DarkRed) o un color en hexadecimal
                MemberInfo miembro = tipo.GetMember(texto, BindingFlags.Public | BindingFlags.Static).FirstOrDefault();
                if (miembro is FieldInfo campo) return campo.GetValue(null);
                if (miembro is PropertyInfo estatica) return estatica.GetValue(null);
                if (tipo == typeof(Color)) return Color.FromHex(texto);
                // A Thickness written as "10,5" throws here, while Xamarin.Forms converts it with
                // its type converter.
                throw new NotSupportedException("XAML: no sé convertir '" + texto + "' en " + tipo.Name);
            }

            // Los elementos de Xamarin.Forms y los de xmlns="clr-namespace:Espacio[;assembly=Ensamblado]".
            Type Tipo(XName nombre)
            {
                if (nombre.NamespaceName == NsForms) return typeof(Element).Assembly.GetType("Xamarin.Forms." + nombre.LocalName, true);
                string[] partes = nombre.NamespaceName.Split(';');
                string espacio = partes[0].Substring("clr-namespace:".Length);
                Assembly origen = partes.Length > 1 ? Assembly.Load(partes[1].Substring("assembly=".Length)) : ensamblado;
                return origen.GetType(espacio + "." + nombre.LocalName, true);
            }
        }
    }
}
