/*
 * Tests the OBJ export run through Sample.RunObjExport, reading back the .obj files it writes
 * under SDD_Model in the working folder. The helpers parse vertex and face lines. Each test checks
 * one trait of the output: the loose box part's geometry, the header file naming the material
 * file, writing many parts in batches, triangulation around a hole, the line limit, and the extra
 * files written when performent is 1.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace TeklaClient.Tests
{
    public class ObjExportTests
    {
        /// <summary>
        /// Vertex lines are split on single spaces and parsed with the invariant culture, so a
        /// decimal comma or a doubled space in the output would fail the parse.
        /// </summary>
        private static double[][] Vertices(string[] lines)
        {
            return lines.Where(l => l.StartsWith("v ")).Select(l => l.Split(' ').Skip(1).Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray()).ToArray();
        }

        /// <summary>
        /// Face tokens are parsed as plain integers, so a face written as v//vn would throw here.
        /// Faces must list bare 1-based vertex indices, even when vn lines are written.
        /// </summary>
        private static int[][] Faces(string[] lines)
        {
            return lines.Where(l => l.StartsWith("f ")).Select(l => l.Split(' ').Skip(1).Select(int.Parse).ToArray()).ToArray();
        }

        [Fact]
        public void Export_WritesTheLoosePartAsItsCornersAndTwelveTriangles()
        {
            var entryParameter = Sample.NewParameter();

            Assert.Equal("导出成功！", Sample.RunObjExport(entryParameter));

            // The assembly is the first top object (assembly.obj), the loose part the second.
            var lines = File.ReadAllLines(Path.Combine(entryParameter.RworkingFolder, "SDD_Model", "assembly", "ls_assembly.obj"));
            var vertices = Vertices(lines);
            var faces = Faces(lines);
            // Corners are compared as a set of coordinate strings: a cube of side 200 from x 2000
            // to 2200, with y and z from 0 to 200.
            var corners = new HashSet<string>(vertices.Select(v => string.Join(",", v)));
            var expected = new HashSet<string>(from x in new[] { 2000, 2200 } from y in new[] { 0, 200 } from z in new[] { 0, 200 } select x + "," + y + "," + z);
            Assert.True(expected.SetEquals(corners));
            // The 8 distinct corners appear as 24 vertices: four for each of the six sides, each
            // side with its own copies. The 12 faces are two triangles per side.
            Assert.Equal(24, vertices.Length);
            Assert.Equal(12, faces.Length);
            // Indices start at 1 and count only this file's vertices.
            Assert.All(faces, f => Assert.All(f, i => Assert.InRange(i, 1, vertices.Length)));
            Assert.Contains(lines, l => l.StartsWith("vn "));
            Assert.True(File.Exists(Path.Combine(entryParameter.RworkingFolder, "SDD_Model", "Sample.mtl")));
            // Sample.obj holds nothing but the line naming the material file.
            Assert.Equal(new[] { "mtllib Sample.mtl" }, File.ReadAllLines(Path.Combine(entryParameter.RworkingFolder, "SDD_Model", "Sample.obj")));
        }

        [Fact]
        public void Export_AgainRewritesTheHeaderThatNamesTheMaterialFile()
        {
            string folder = Sample.NewFolder();
            for (int run = 0; run < 2; run++)
            {
                // Each run builds a fresh parameter on the same folder, so the second run finds
                // the first run's files.
                var entryParameter = Program.CreateEntryParameter(folder, Sample.OpenModel());
                // The model's name with its extension.
                entryParameter.RmodelName = "Sample.db1";
                Sample.RunObjExport(entryParameter);
            }

            // After two runs the header still has one line, so it is rewritten rather than
            // appended to. The .db1 extension of the model name is dropped from it.
            Assert.Equal(new[] { "mtllib Sample.mtl" }, File.ReadAllLines(Path.Combine(folder, "SDD_Model", "Sample.obj")));
            Assert.True(File.Exists(Path.Combine(folder, "SDD_Model", "Sample.mtl")));
        }

        [Fact]
        public void Export_WritesEveryOneOfMoreThanTenLooseParts()
        {
            // 25 loose parts make three batch tasks, which run at the same time.
            string folder = Sample.NewFolder();
            // Each part is one 100 by 100 square at z 0 whose lowest X is i × 1000, so part 7
            // starts at X 7000. The check below finds each part by that value.
            var parts = Enumerable.Range(1, 25).Select(i => new
            {
                id = i, guid = System.Guid.NewGuid().ToString(), kind = "Part", type = "Beam", name = "BEAM", @class = "3",
                faces = new[] { new[] { new[] { new[] { i * 1000, 0, 0 }, new[] { i * 1000 + 100, 0, 0 }, new[] { i * 1000 + 100, 100, 0 }, new[] { i * 1000, 100, 0 } } } }
            }).ToList();
            string modelFile = Path.Combine(folder, "Loose.json");
            File.WriteAllText(modelFile, Newtonsoft.Json.JsonConvert.SerializeObject(new { name = "Loose.db1", selected = parts.Select(p => p.id), objects = parts }));
            // The model now reads this file. Tests that later call Sample.OpenModel set the
            // variable back to the sample.
            System.Environment.SetEnvironmentVariable("TEKLA_MODEL", modelFile);

            Sample.RunObjExport(Program.CreateEntryParameter(folder, new Tekla.Structures.Model.Model()));

            // Every .obj file in every subfolder is read, so a part is found whichever file its
            // batch wrote.
            var lines = Directory.GetFiles(Path.Combine(folder, "SDD_Model"), "*.obj", SearchOption.AllDirectories).SelectMany(File.ReadAllLines).ToArray();
            var written = new HashSet<double>(Vertices(lines).Select(v => v[0]));
            Assert.All(parts, p => Assert.Contains((double)p.id * 1000, written));
        }

        [Fact]
        public void Export_TriangulatesTheFaceWithAHoleAroundIt()
        {
            var entryParameter = Sample.NewParameter();
            Sample.RunObjExport(entryParameter);

            var lines = File.ReadAllLines(Path.Combine(entryParameter.RworkingFolder, "SDD_Model", "assembly.obj"));
            var vertices = Vertices(lines);
            // Triangles whose three corners all lie at Z 3020 form the face with the hole.
            var top = Faces(lines).Select(f => f.Select(i => vertices[i - 1]).ToArray()).Where(t => t.All(p => p[2] == 3020)).ToList();
            double area = 0;
            foreach (var t in top)
            {
                // Half the absolute cross product is each triangle's area. A sum equal to 1000² −
                // 100² = 990000 shows the face is covered once, with the hole left open.
                area += System.Math.Abs((t[1][0] - t[0][0]) * (t[2][1] - t[0][1]) - (t[2][0] - t[0][0]) * (t[1][1] - t[0][1])) / 2;
                double cx = t.Average(p => p[0]), cy = t.Average(p => p[1]);
                // A triangle whose centroid lies inside the 100..200 square would cover the hole.
                Assert.False(cx > 100 && cx < 200 && cy > 100 && cy < 200, "a triangle lies over the hole");
            }
            Assert.Equal(1000 * 1000 - 100 * 100, area, 3);
        }

        [Fact]
        public void Export_StopsWritingAtTheLimit()
        {
            var entryParameter = Sample.NewParameter();
            entryParameter.maximumLimit = 30;
            Sample.RunObjExport(entryParameter);

            // Vertex and face lines stop at the limit, once the triangle under way is written.
            var lines = File.ReadAllLines(Path.Combine(entryParameter.RworkingFolder, "SDD_Model", "assembly.obj"));
            // The limit counts vertex and face lines together, so their sum is what the range
            // checks.
            Assert.InRange(Vertices(lines).Length + Faces(lines).Length, 30, 33);
        }

        [Fact]
        public void Export_WithPerformentOneWritesTheMaterialHeadersAndDataFiles()
        {
            var entryParameter = Sample.NewParameter();
            entryParameter.performent = 1;
            Sample.RunObjExport(entryParameter);

            string text = File.ReadAllText(Path.Combine(entryParameter.RworkingFolder, "SDD_Model", "assembly.obj"));
            Assert.Contains("#MTL clrxxx_usr4", text);
            Assert.Contains("#MTL file://data_tag.mtl", text);
            var data = Directory.GetFiles(Path.Combine(entryParameter.RworkingFolder, "SDD_Model", "assembly", "data"));
            // The test expects exactly 40 data files for the sample, at least one of them holding
            // face lines.
            Assert.Equal(40, data.Length);
            Assert.Contains(data, f => File.ReadAllLines(f).Any(l => l.StartsWith("f ")));
        }
    }
}
