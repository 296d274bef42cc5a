/*
 * Checks the scoring rules without the UI. Feed files from the folder next to the test assembly
 * are deserialized into the app's XML types, DatosGlobales is filled with jornada 10 and the
 * chosen columns and then processed, and the results are read from its arrays and lists. Other
 * tests exercise the Multiple and Simple column encodings, the time to the next match with a fixed
 * clock, and the check on percentages.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Xunit;

namespace Peldenix.Tests
{
    public class Reglas
    {
        /// <summary>
        /// Deserializes a feed file with XmlSerializer from the feeds folder beside the test
        /// binaries; a missing file makes File.OpenRead throw.
        /// </summary>
        static T Leer<T>(string ruta)
        {
            using (FileStream archivo = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "feeds", ruta)))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(archivo);
            }
        }

        // La jornada 10 de los feeds con la combinación ganadora y las columnas que se den.
        static DatosGlobales Procesar(string combinacion, params string[] columnas)
        {
            var datos = new DatosGlobales
            {
                quinielista = Leer<Quinielista>("quinielista/jornada/10.xml"),
                quinielaCombis = Leer<QuinielaCombis>("columnas/ColumnasJugadas.xml"),
                quinielaCombisE8 = Leer<QuinielaCombis>("columnas/ColumnasJugadasE8.xml"),
                PorcentajesLAExml = Leer<PorcentajeXML>("porcentajes/lae/2019/10.xml"),
                PorcentajesBFxml = Leer<PorcentajeXML>("porcentajes/bf/2019/10.xml"),
            };
            // Replaces the played columns read from the feed with the test's own and sets both
            // winning-combination fields to the same string before running CGaiCG and then
            // ProcesarDatos.
            datos.quinielaCombis.Columna = new System.Collections.Generic.List<string>(columnas);
            datos.CombinacionGanadora = datos.CombinacionGanadoraReal = combinacion;
            datos.CGaiCG();
            datos.ProcesarDatos();
            return datos;
        }

        [Fact]
        public void PlenoAlQuinceSoloConLosCatorceYSusGoles()
        {
            // The first column matches all 14 signs and the 2-1 pleno (15 hits), the second misses
            // only the pleno (14) and the third misses match 1 (13), so there is one column each
            // at 13, 14 and 15.
            DatosGlobales datos = Procesar("1X211X2X1XXX1221", "1X211X2X1XXX1221", "1X211X2X1XXX1200", "2X211X2X1XXX1221");

            Assert.Equal(15, datos.PartidosJugados);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { datos.Aciertos[13], datos.Aciertos[14], datos.Aciertos[15] });
            Assert.Equal(15, datos.MaxAciertos);
            Assert.Equal(new[] { "1X211X2X1XXX1221" }, datos.ColumnasMax);
        }

        [Fact]
        public void ElQuinceNoCuentaComoJugadoHastaJugarLosCatorce()
        {
            // The dash on match 5 leaves 13 of the 14 played, so the pleno's 2-1 is not counted
            // and the total is 13, not 14.
            Assert.Equal(13, Procesar("1X21-X2X1XXX1221", "1X211X2X1XXX1221").PartidosJugados);
        }

        [Fact]
        public void Elige8SinFallosConPartidosPorJugarYConFallos()
        {
            DatosGlobales datos = Procesar("1X211X2-1XXX1221", "1X211X2X1XXX1221");
            // Match 8 is unplayed in the winning combination; the first Elige 8 column gets its
            // first seven right, and the second misses match 1 and gets the next six right.
            datos.quinielaCombisE8.Columna = new System.Collections.Generic.List<string> { "1X211X2X--------", "2X211X2X--------" };

            datos.ProcesarDatosE8();

            Assert.Equal(1, datos.AciertosE8[7]);            // el partido 8 aún no se ha jugado: no es fallo
            Assert.Equal(1, datos.AciertosConFallosE8[6]);   // el partido 1 sí es un fallo
            Assert.Equal(new[] { 17, 6 }, datos.ListaColsE8Orden.ConvertAll(c => c.Aciertos));
        }

        [Fact]
        public void ColumnasEstimadasSinRepetirLasIgualesEnLoQueFalta()
        {
            // All three columns hit the 12 played matches; the first two differ only in the pleno,
            // and the third has other signs on matches 13 and 14.
            DatosGlobales datos = Procesar("1X211X2X1XXX----", "1X211X2X1XXX1221", "1X211X2X1XXX1200", "1X211X2X1XXX2X21");

            Assert.Equal(2, datos.NumColumnasMax);
            Assert.Equal(3, datos.ColumnasMaxListado.Count);
            Assert.Equal(2, datos.AciertosColEstimada[14]);   // las dos que dan 12 en el 13 y el 14
            // EstimadaDerecha moves to the next estimated column and stops at the last one, so a
            // second press keeps Columna 2 de 2.
            datos.EstimadaDerecha();
            Assert.Equal("Columna 2 de 2", datos.textoColumnaEstimada());
            Assert.Equal(1, datos.AciertosColEstimada[14]);
            datos.EstimadaDerecha();
            Assert.Equal("Columna 2 de 2", datos.textoColumnaEstimada());
        }

        [Fact]
        public void MultipleCombinacionesYLimites()
        {
            var multiple = new Multiple();
            multiple.Pulsar("1");   // partido 1: 1 y X
            multiple.Pulsar("5");   // partido 2: 1 y 2
            Assert.True(multiple.Correcta());
            // Match 1 with 1 and X and match 2 with 1 and 2 give 2 × 2 = 4 columns; every other
            // match keeps 1 and the pleno reads 00.
            Assert.Equal(new[] { "1111111111111100", "1211111111111100", "X111111111111100", "X211111111111100" }, multiple.ACombinaciones());

            multiple.Pulsar15("57");     // dos resultados en los goles del local
            Assert.Equal(0, multiple.NumCombinaciones());
            Assert.False(multiple.Correcta());
            // Pressing 57 again undoes the extra goal, making the multiple valid again.
            multiple.Pulsar15("57");

            multiple.Pulsar("6");        // partido 3 sin signo
            Assert.False(multiple.Correcta());
            Assert.Null(multiple.ACombinaciones());
            // Restores sign 1 on match 3.
            multiple.Pulsar("6");

            // Adds X and 2 to matches 3 to 9 (i = 2 to 8, buttons i * 3 + 1 and i * 3 + 2), so
            // there are 4 × 3^7 = 8748 combinations, which Correcta rejects and ACombinaciones
            // does not list.
            for (int i = 2; i < 9; i++)
            {
                multiple.Pulsar((i * 3 + 1).ToString());
                multiple.Pulsar((i * 3 + 2).ToString());
            }
            Assert.Equal(4 * 2187, multiple.NumCombinaciones());
            Assert.False(multiple.Correcta());
            Assert.Null(multiple.ACombinaciones());
        }

        [Fact]
        public void MultipleEnTextoConJornadaYTemporada()
        {
            var multiple = new Multiple { Jornada = 9, Temporada = 2019 };
            multiple.Pulsar("2");
            multiple.Pulsar15("59");
            multiple.Pulsar15("56");

            // The string form carries jornada, season, signs and pleno, and the constructor
            // rebuilds an equal multiple from it.
            var leida = new Multiple(multiple.ToString());

            Assert.Equal(multiple.ToString(), leida.ToString());
            Assert.Equal(new[] { 9, 2019 }, new[] { leida.Jornada, leida.Temporada });
            // Button 2 adds sign 2 to match 1, and the two pleno presses give the M0 seen in both
            // combinations.
            Assert.Equal(new[] { "11111111111111M0", "21111111111111M0" }, leida.ACombinaciones());
        }

        [Fact]
        public void SimpleEnNumeroDeOchoCifras()
        {
            var simple = new Simple();
            Assert.False(simple.Correcta());
            Assert.Null(simple.ACombinacion());

            // StringOfInts fills the Simple from the column and returns it packed in eight
            // characters; before that call Correcta is false and ACombinacion is null.
            string cifras = simple.StringOfInts("2X211X2X1XXX12M1");
            Assert.True(simple.Correcta());
            Assert.Equal(8, cifras.Length);

            var leida = new Simple();
            // Position 1 reads the eight characters after the leading block of zeros, which must
            // decode back to the same column.
            leida.GetFromStringAndPosition("00000000" + cifras, 1);
            Assert.Equal("2X211X2X1XXX12M1", leida.ACombinacion());
        }

        [Fact]
        public void TiempoHastaElProximoPartidoConRelojFijo()
        {
            Horario horario = Leer<QuinielaCombis>("columnas/ColumnasJugadas.xml").Horario;
            var datos = new DatosGlobales { CombinacionGanadora = "1X211X211X------", PartidosJugados = 10 };

            // Domingo 12/8/2018 a las 15:00: quedan el 11 y el 12, a las 16:15
            Assert.Equal(new TimeSpan(1, 15, 0), horario.TimeToProximoPartidoComience(datos, new DateTime(2018, 8, 12, 15, 0, 0)));

            // Miércoles antes de empezar: el sábado a las 16:00
            datos.CombinacionGanadora = "----------------";
            datos.PartidosJugados = 0;
            // Wednesday 12:00 to Saturday 16:00 is 3 days and 4 hours.
            Assert.Equal(new TimeSpan(3, 4, 0, 0), horario.TimeToProximoPartidoComience(datos, new DateTime(2018, 8, 8, 12, 0, 0)));

            datos.PartidosJugados = 15;
            // With all 15 matches played there is no next match, which is reported as
            // TimeSpan.MinValue.
            Assert.Equal(TimeSpan.MinValue, horario.TimeToProximoPartidoComience(datos, new DateTime(2018, 8, 12, 15, 0, 0)));
        }

        [Fact]
        public void PorcentajesConErrores()
        {
            // The feed starts without errors, so each change below alone decides TieneErrores.
            PorcentajeXML porcentajes = Leer<PorcentajeXML>("porcentajes/bf/2019/9.xml");
            Assert.False(porcentajes.TieneErrores);

            PartidoPorcentajeXML tercero = porcentajes.Porcentajes.PartidoPorcentajeXML[2];
            tercero.Porc_1 = "40.00";   // la suma baja de 99
            Assert.True(porcentajes.TieneErrores);
            tercero.Porc_1 = "42.90";   // 99.18
            Assert.False(porcentajes.TieneErrores);

            PartidoPorcentajeXML quince = porcentajes.Porcentajes.PartidoPorcentajeXML[14];
            quince.Porc_15V_M = "63";   // 250 entre local y visitante
            Assert.True(porcentajes.TieneErrores);
        }
    }
}
