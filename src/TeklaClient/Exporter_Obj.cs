/*
 * Turns the solids of Tekla model objects into Wavefront OBJ text. Each face's loops are projected
 * onto a 2D plane, meshed and refined with Triangle.NET, mapped back to world space, and written
 * as v and f lines through writer. Normals are grouped per written vertex and averaged into vn
 * lines at the end. IntiaObjHeader and DoObj open the writers and pick writer. Export then handles
 * one object by type and always ends with WriteOBJFile. faceAfterComplile counts every v, f and vn
 * line. Once it reaches entryParameter.maximumLimit, isError is set and further geometry stops.
 */
using Helper;
using Tekla.Structures.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TeklaClient.Geo;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using Tekla.Structures.Solid;
using ObjFileWorkSpace;
using TeklaClient.Entry;
using System.Collections.Concurrent;
using Tekla.Structures.Geometry3d;
using Matrix = Tekla.Structures.Geometry3d.Matrix;
using Vector = Tekla.Structures.Geometry3d.Vector;
using Point = Tekla.Structures.Geometry3d.Point;
using Triangle = TriangleNet.Topology.Triangle;
using Polygon = TriangleNet.Geometry.Polygon;
using Contour = TriangleNet.Geometry.Contour;
using Vertex = TriangleNet.Geometry.Vertex;
using TeklaClient.Exceptions;

namespace TeklaClient
{
    public class Exporter_Obj
    {
        public EntryParameter entryParameter;
        ConcurrentDictionary<string, string> idList;
        private int colorsCount = 22;
        /// <summary>
        /// Maps a world key point to its 1-based OBJ vertex number, so that triangles of one face
        /// reuse vertices. ExportOneFace clears it while reading loops, so sharing happens only
        /// within a face.
        /// </summary>
        private Dictionary<KeyPoint, int> m_mapKeyPoint2Index = new Dictionary<KeyPoint, int>();
        /// <summary>
        /// The key is the value of index_v_number when a vertex was written.
        /// </summary>
        Dictionary<int, List<Vector>> dicFaceToVn = new Dictionary<int, List<Vector>>();
        private ObjEntry objEntry = new ObjEntry();
        private ObjEntryItem objEntryItem = new ObjEntryItem();
        /// <summary>
        /// Incremented for every v, f and vn line. Every geometry step compares it with
        /// entryParameter.maximumLimit.
        /// </summary>
        private int faceAfterComplile = 0;
        private int faceBeforeComplile = 0;
        StreamWriter writer;                  //obj文件
        StreamWriter writer_b;                //分离高亮模型版本 
        /// <summary>
        /// Every writer InitiaWriter opened. WriteOBJFile closes them all.
        /// </summary>
        List<StreamWriter> writers = new List<StreamWriter>();//写入多个文件
        /// <summary>
        /// Running vertex counter that keys the normal groups. It starts from the value DoObj
        /// assigns.
        /// </summary>
        int index_v_number = 0;
        string colorStr;
        ConcurrentDictionary<string, string> colors = new ConcurrentDictionary<string, string>();//颜色数据
        private int facecount = 0;
        /// <summary>
        /// Number of the last vertex written. Since it starts at 0, the first v line is vertex 1,
        /// matching OBJ's 1-based indices.
        /// </summary>
        private int vertexCount = 0;
        //顶点数,面数 关系表
        Dictionary<int, int> dicVnIndex = new Dictionary<int, int>();
        /// <summary>
        /// Keyed by "index-vn", where vn = index * 2 / 3 with integer division. For example, index
        /// 4 gives key "4-2".
        /// </summary>
        Dictionary<string, int> dicVn_F = new Dictionary<string, int>();
        string assid = "";//整体打包的ID
        /// <summary>
        /// Set once the limit is reached and not reset afterwards. ExportOneAss checks it to stop
        /// exporting further children.
        /// </summary>
        bool isError = false;
        /// <summary>
        /// 编译方式
        /// </summary>
        public int isComplile = 0;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pModelObject"></param>
        /// <param name="i">对应前端颜色</param>
        /// <param name="pEntryParameter"></param>
        public void Export(ModelObject pModelObject, int i /* 对应前端颜色 */, EntryParameter pEntryParameter, ConcurrentDictionary<string, string> ids, ConcurrentDictionary<string, string> colorList)
        {
            //准备颜色文件
            colors = colorList;
            //数据赋值
            this.entryParameter = pEntryParameter;
            // Appends a segment to the caller's shared currPath on every call. out\ becomes
            // out\ls_assembly, and a second call gives out\ls_assembly\ls_assembly.
            if (pEntryParameter.currPath.EndsWith("\\"))
            {
                pEntryParameter.currPath += "ls_assembly";
            }
            else
            {
                pEntryParameter.currPath += "\\ls_assembly";
            }
            idList = ids;

            if (pModelObject is Part)
                this.ExportOnePart((Part)pModelObject, entryParameter.tractionPart.GetSerialNumber(pModelObject));
            else if (pModelObject is BoltGroup)
                this.ExportOneBoltGroup((BoltGroup)pModelObject, false, entryParameter.tractionPart.GetSerialNumber(pModelObject));
            else if ((pModelObject is Reinforcement))
            {
                this.ExportReinforcement((Reinforcement)pModelObject, false, entryParameter.tractionPart.GetSerialNumber(pModelObject));
            }
            else if ((pModelObject is RebarSet))
            {
                this.ExportRebarSet((RebarSet)pModelObject, entryParameter.tractionPart.GetSerialNumber(pModelObject));
            }
            else if (pModelObject is Assembly)
                this.ExportOneAss((Assembly)pModelObject, entryParameter.tractionPart.GetSerialNumber(pModelObject));
            else if (pModelObject is Fitting)
            {
                // A fitting is expanded through PluginHelper.explore, and each resulting object is
                // dispatched with an empty ID.
                Fitting fitting = (Fitting)pModelObject;
                PluginHelper ph = new PluginHelper(fitting);
                foreach (ModelObject obj in ph.explore())
                {
                    ExportOneModelObject(obj, "");
                }
            }
            // Reached after any branch, including when the object matched no type, so every call
            // ends by writing normals and closing the writers.
            this.WriteOBJFile();
        }

        /// <summary>
        /// Checks isError before each child, stops at the first check after the limit was hit, and
        /// then skips the main part as well.
        /// </summary>
        private void ExportOneAss(Assembly pModelObject, string id)
        {
            ModelObjectEnumerator childrensModelObjects = pModelObject.GetSecondaries();
            foreach (ModelObject modelObject in childrensModelObjects)
            {
                if (isError)
                {
                    break;
                }
                this.ExportOneModelObject(modelObject, id);
            }
            if (isError)
                return;
            if (pModelObject.MainPart != null)
                this.ExportOneModelObject(pModelObject.MainPart, id);
        }

        /// <summary>
        /// Only parts, bolt groups, reinforcement and rebar sets are handled. Nested assemblies or
        /// fittings reached here produce nothing.
        /// </summary>
        private void ExportOneModelObject(ModelObject pModelObject, string id)
        {
            if (pModelObject is Part)
            {
                this.ExportOnePart((Part)pModelObject, id);
                return;
            }
            if (pModelObject is BoltGroup)
            {
                this.ExportOneBoltGroup((BoltGroup)pModelObject, false, id);
                return;
            }
            if (pModelObject is Reinforcement)
            {
                this.ExportReinforcement((Reinforcement)pModelObject, false, id);
                return;
            }
            if (pModelObject is RebarSet)
                this.ExportRebarSet((RebarSet)pModelObject, id);
        }

        /// <summary>
        /// Parts whose Class is exactly "6" produce no geometry. All other parts export their whole
        /// solid.
        /// </summary>
        private void ExportOnePart(Part pPart, string pID)
        {
            if (pPart.Class == "6")
                return;
            Solid solid = pPart.GetSolid();
            ExportOneSolid(solid);
        }

        /// <summary>
        /// Returns 1 unless the name starts with a digit. In that case it drops the last character,
        /// or the last two if the name contains R anywhere, parses the rest as n, and returns (n -
        /// 1) * 22 + 1. "3F" gives (3 - 1) * 22 + 1 = 45, and "3RF" also gives 45. An empty name
        /// throws at Substring, and "3AB" throws at int.Parse.
        /// </summary>
        internal static int GetLevleColor(string name)
        {

            int iLevel = 1;

            int iTempLevel;

            string t_Char = name.Substring(0, 1);

            bool Valid_LevleFlag = int.TryParse(t_Char, out iTempLevel);

            if (Valid_LevleFlag)
            {
                if (name.Contains("R"))
                {
                    iLevel = ((int.Parse(name.Substring(0, name.Length - 2)) - 1) * 22) + 1;
                }
                else
                {
                    iLevel = ((int.Parse(name.Substring(0, name.Length - 1)) - 1) * 22) + 1;
                }
            }

            return iLevel;
        }

        /// <summary>
        /// Sets isError when the limit is already reached, but still calls ExportOneSolid. That
        /// method's first check then writes nothing.
        /// </summary>
        private void ExportOneBoltGroup(BoltGroup pBoltGroup, bool logWeld, string pID = "0")
        {
            if (faceAfterComplile >= entryParameter.maximumLimit)
            {
                isError = true;
            }
            Solid so = pBoltGroup.GetSolid();
            ExportOneSolid(so);
        }

        private void ExportReinforcement(Reinforcement pReinforcement, bool logWeld, string pID = "0", string paid = "")
        {
            if (faceAfterComplile >= entryParameter.maximumLimit)
            {
                isError = true;
            }
            Solid so = pReinforcement.GetSolid();
            ExportOneSolid(so);
        }

        /// <summary>
        /// Reads the first bar's GUID and then rewinds, so the foreach still exports every bar, the
        /// first included. An empty set exports nothing.
        /// </summary>
        private void ExportRebarSet(RebarSet pRebarSet, string pID = "0")
        {
            ModelObjectEnumerator reinforcementEnumerator = pRebarSet.GetReinforcements();
            if (reinforcementEnumerator.GetSize() <= 0)
                return;
            reinforcementEnumerator.MoveNext();
            string pGUID = reinforcementEnumerator.Current.Identifier.GUID.ToString();
            reinforcementEnumerator.Reset();
            foreach (Reinforcement reinforcement in reinforcementEnumerator)
            {
                ExportReinforcement(reinforcement, false, pID, pGUID);
            }
        }

        /// <summary>
        /// Faces are written in enumeration order. Reaching the limit between faces leaves the
        /// solid partly written.
        /// </summary>
        private void ExportOneSolid(Solid solid)
        {
            FaceEnumerator faceEnum = solid.GetFaceEnumerator();
            while (faceEnum.MoveNext())
            {
                if (faceAfterComplile >= entryParameter.maximumLimit)
                {
                    isError = true;
                    break;
                }
                ExportOneFace(faceEnum.Current);
            }
        }

        private void ExportOneFace(Tekla.Structures.Solid.Face pFace)
        {
            if (faceAfterComplile >= entryParameter.maximumLimit)
            {
                isError = true;
                return;
            }
            LoopEnumerator loopEnum = pFace.GetLoopEnumerator();
            Polygon p = new Polygon();
            // Built once, from the first vertex of the first loop, and reused for every later
            // loop, so all loops of a face share one plane and origin.
            Matrix toLocal = null;
            Matrix toGlobal = null;
            bool isOuter = true;
            while (loopEnum.MoveNext())
            {
                if (faceAfterComplile >= entryParameter.maximumLimit)
                {
                    isError = true;
                    break;
                }
                VertexEnumerator ve = loopEnum.Current.GetVertexEnumerator();
                List<Vertex> v_list = new List<Vertex>();
                while (ve.MoveNext())
                {
                    Point current = ve.Current;
                    if (toLocal == null)
                    {
                        //以面法向建立局部平面坐标系
                        Vector axisX = pFace.Normal.Cross(new Vector(0, 0, 1));
                        // A normal parallel to Z makes the cross product zero. (1,0,0) is then
                        // used, which is perpendicular to such a normal.
                        if (axisX.GetLength() < 1e-6)
                            axisX = new Vector(1, 0, 0);
                        // N × X also lies in the face plane. For normal (0,0,1) the axes become X
                        // (1,0,0) and Y (0,1,0), and every face vertex has local Z of about 0.
                        Vector axisY = pFace.Normal.Cross(axisX);
                        CoordinateSystem cs = new CoordinateSystem(current, axisX, axisY);
                        toLocal = MatrixFactory.ToCoordinateSystem(cs);
                        toGlobal = MatrixFactory.FromCoordinateSystem(cs);
                    }
                    // Keeps only local X and Y. The local Z is assumed to be 0 and is restored as
                    // 0 when toGlobal maps points back.
                    Point local = toLocal.Transform(current);
                    v_list.Add(new Vertex(local.X, local.Y));
                }
                // Loops with fewer than three vertices are skipped without using up the outer
                // slot, so the first usable loop becomes the outline and later ones become holes.
                if (v_list.Count >= 3)
                {
                    //第一个环为外轮廓 其余为孔洞
                    p.Add(new Contour(v_list), !isOuter);
                    isOuter = false;
                }
                // Emptying the map here, before this face's triangles are written, is why vertex
                // sharing never crosses faces.
                m_mapKeyPoint2Index.Clear();
            }

            // A face whose usable loops give fewer than three points produces no triangles.
            if (p.Points.Count < 3)
                return;

            TriangleNet.Mesh mesh = (TriangleNet.Mesh)new TriangleNet.Meshing.GenericMesher().Triangulate(p);
            mesh.Renumber();

            QualityOptions quality_option = SetQualityOptions();
            if (mesh.Triangles.Count == 0)
            {
                LogHelper.Error("面 批生成三角面失败 存在线数据");
                return;
            }
            // Refinement under the 20-degree minimum angle can insert extra vertices, so more
            // triangles may be written than the first triangulation had.
            mesh.Refine(quality_option, true);

            foreach (Triangle tri in mesh.Triangles)
            {
                ExportOneTriangle(tri, toGlobal, pFace.Normal);
            }

            if (faceAfterComplile >= entryParameter.maximumLimit)
            {
                isError = true;
            }
        }

        private QualityOptions SetQualityOptions()
        {
            QualityOptions quality_option = new QualityOptions();
            quality_option.MinimumAngle = 20;
            quality_option.SteinerPoints = 0;
            quality_option.VariableArea = true;
            return quality_option;
        }

        /// <summary>
        /// Takes the triangle's vertices in order 2, 1, 0, reversing the mesh's order, and builds
        /// one f line. A key point already in the map reuses its number. Otherwise a v line is
        /// written and the new vertexCount is used. The first triangle of an instance writes three
        /// v lines and "f 1 2 3". A neighbour that shares two of those vertices adds one v line.
        /// </summary>
        private void ExportOneTriangle(Triangle tri, Matrix matrix, Vector normal)
        {
            string concatLine = "f";
            if (faceAfterComplile >= entryParameter.maximumLimit)
            {
                isError = true;
                return;
            }
            for (int vertexIndex = 2; vertexIndex >= 0; vertexIndex--)
            {
                Vertex v = tri.GetVertex(vertexIndex);
                // With local Z set to 0, matrix (toGlobal) places the point back on the face
                // plane.
                KeyPoint kp = COM.ConvertTSPointToKeyPoint(matrix.Transform(new Point(v.X, v.Y, 0)));
                if (m_mapKeyPoint2Index.ContainsKey(kp))
                {
                    concatLine += " " + m_mapKeyPoint2Index[kp];
                }
                else
                {
                    writer.WriteLine("v {0} {1} {2}", kp.x, kp.y, kp.z);
                    faceAfterComplile++;
                    vertexCount++;
                    // The face's normal goes into the group of the vertex written here.
                    GetVnNormal(normal, index_v_number);
                    // Integer division: index 0 gives 0, 1 gives 0, 2 gives 1, 3 gives 2.
                    int vn = index_v_number * 2 / 3;
                    dicVnIndex[index_v_number] = vertexCount;
                    if (dicVn_F.ContainsKey(index_v_number + "-" + vn))
                    {
                        dicVn_F[index_v_number + "-" + vn]++;
                    }
                    else
                    {
                        dicVn_F[index_v_number + "-" + vn] = 1;
                    }
                    index_v_number++;
                    concatLine += " " + vertexCount;
                    m_mapKeyPoint2Index.Add(kp, vertexCount);
                }
                // The limit can be crossed mid-triangle. The f line is still written, so the
                // vertices just emitted are referenced.
                if (faceAfterComplile >= entryParameter.maximumLimit)
                {
                    isError = true;
                }
            }
            facecount++;
            faceAfterComplile++;
            writer.WriteLine(concatLine);
        }

        /// <summary>
        /// Groups normals by the vertex index passed in; WriteOBJFile later averages each group into
        /// one normal. A null normal is ignored.
        /// </summary>
        private void GetVnNormal(Vector v, int i)
        {
            if (v == null)
            {
                return;
            }
            // Once the limit is reached the normal is dropped, so that vertex gets no group and no
            // vn line.
            if (faceAfterComplile >= entryParameter.maximumLimit)
            {
                isError = true;
                return;
            }
            if (dicFaceToVn.ContainsKey(i))
            {
                dicFaceToVn[i].Add(v);
            }
            else
            {
                List<Vector> l = new List<Vector>();
                l.Add(v);
                dicFaceToVn.Add(i, l);
            }
        }
        /// <summary>
        /// 将模型三角化数据写入OBJ文件
        /// </summary>
        private void WriteOBJFile()
        {
            // If the limit was reached, the writers are closed and nothing more is written,
            // including the conversion-info file. Otherwise they, writer among them, are closed
            // after the vn lines.
            if (faceAfterComplile >= entryParameter.maximumLimit)
            {
                writers.ForEach(wt => wt.Close());
                return;
            }
            // Each group is averaged component by component and then normalized. Normals (0,0,1)
            // and (1,0,0) average to (0.5,0,0.5), which normalizes to about (0.707,0,0.707). The
            // lines go through writer_b, and each one counts toward the limit.
            foreach (var kp in dicFaceToVn)
            {
                if (faceAfterComplile >= entryParameter.maximumLimit)
                {
                    break;
                }
                int vn = kp.Key * 2 / 3;
                List<Vector> l = kp.Value;
                double x = 0;
                double y = 0;
                double z = 0;
                foreach (Vector v in l)
                {
                    x += v.X;
                    y += v.Y;
                    z += v.Z;
                }
                Vector n = new Vector(x / l.Count, y / l.Count, z / l.Count);
                n.Normalize();
                writer_b.WriteLine("vn {0} {1} {2}", n.X, n.Y, n.Z);
                faceAfterComplile++;
            }
            //扩展高亮版模型
            foreach (StreamWriter wt in writers)
            {
                int vertex_max = 0;
                int vertex_min = 0;
                int countVertex = 0;
                // The file name comes from each writer's FileStream and is split at underscores.
                // 5_data_assembly.obj gives key 5. Tick-based names exceed the int range, so
                // TryParse fails for them and no normal is added.
                String str = ((FileStream)wt.BaseStream)?.Name;//获取路径
                string[] split = Path.GetFileName(str ?? "").Split('_');//根据路径查询文件名: i_data_assembly.obj
                int key;
                if (int.TryParse(split[0], out key) && dicFaceToVn.ContainsKey(key))
                    getVn(ObjEntry.getEntity(str), dicFaceToVn[key], ref vertex_max, ref vertex_min);
                if (vertex_max > 0 && vertex_min > 0)
                {
                    wt.WriteLine("vn {0} {1} {2}", vertex_max, vertex_min, countVertex);
                }
                wt.Close();
            }
            // Written to a fixed temp folder under the common application data directory, and
            // replaced on every call that gets this far.
            string apath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Zenlevo", "temp");//获取公共临时文件
            COM.CreatePath(apath);
            ConvertInfoTools.ConvertInfoTools.WriteConverInfoJson(apath + "\\convertInfo.dat", new ConvertInfoTools.ConvertInfo() { suffix = "obj" });
        }

        /// <summary>
        /// Averages and normalizes the normals like WriteOBJFile does, then appends one vn line
        /// through writer_b, counted toward the limit.
        /// </summary>
        private void getVn(ObjEntryFItem objEntryItem, List<Vector> l, ref int vertex_max, ref int vertex_min)
        {
            if (faceAfterComplile >= entryParameter.maximumLimit)
            {
                return;
            }
            double x = 0;
            double y = 0;
            double z = 0;
            foreach (Vector v in l)
            {
                x += v.X;
                y += v.Y;
                z += v.Z;
            }
            Vector n = new Vector(x / l.Count, y / l.Count, z / l.Count);
            n.Normalize();
            writer_b.WriteLine("vn {0} {1} {2}", n.X, n.Y, n.Z);
            faceAfterComplile++;
        }

        /// <summary>
        ///  初始化文件夹 用于写入三角面
        /// </summary>
        private void Initia(string folder)
        {
            ObjEntry.CreateObject(entryParameter.baseinfo, entryParameter.currPath);
            COM.CreatePath(folder);
            if (Directory.Exists(folder))
            {
                List<string> listStrings = Directory.GetFiles(folder).ToList();
                listStrings.ForEach(DeleteFile);
            }
        }

        /// <summary>
        ///  删除文件夹下的obj
        /// </summary>
        /// <param name="dir">文件路径</param>
        private void DeleteFile(string dir)
        {
            //仅删除obj文件
            if (dir.Contains(".obj"))//删除文件  
            {
                try
                {
                    File.Delete(dir);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("删除文件夹下的OBJ文件出错 place:Exporter_Obj.DeleteFile 文件是:" + dir + " 错误信息:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns writer_b after possibly replacing it. If the file is missing, a new writer is
        /// opened. If the file exists and appen is true, writer_b is closed and an append writer is
        /// opened. Unless performent is 1 or 3, that writer uses a new tick-named file in the same
        /// folder. If the file exists, appen is false and exactly one writer is open, writer_b is
        /// returned. Otherwise a new tick-named file is opened.
        /// </summary>
        private StreamWriter InitiaWriter(string url, bool appen = true)
        {
            ObjEntry.CreateObject(entryParameter.baseinfo, entryParameter.currPath);
            if (File.Exists(url))
            {
                if (appen)
                {
                    int i = 0;
                    // The body runs once, since it ends in break.
                    while (writers.Count == 1 || true)
                    {
                        // Closes the current writer_b before replacing it. The closed writer stays
                        // in writers.
                        writer_b.Close();
                        if (entryParameter.performent != 3 && entryParameter.performent != 1)
                        {
                            COM.CreatePath(Path.GetDirectoryName(url));
                            // The name is i, which is 0 here, then the current tick count. With
                            // ticks T it is 0T_data_assembly.obj.
                            url = Path.Combine(Path.GetDirectoryName(url), i + DateTime.Now.Ticks.ToString() + "_data_assembly.obj");
                        }
                        if (writers.Count != 1)
                        {
                            ObjEntry.CreateObject(entryParameter.baseinfo, entryParameter.currPath);
                        }
                        if (!File.Exists(url))
                        {
                            DeleteFile(url);
                        }
                        // Append mode keeps any existing content and adds new lines after it.
                        writer_b = new StreamWriter(url, true);
                        writers.Add(writer_b);
                        break;
                    }

                }
                else
                {
                    if (writers.Count == 1)
                    {
                        foreach (var f in writers)
                        {
                            if (f.NewLine.Contains(url))
                            {
                                writer_b = f;
                            }
                        }
                        return writer_b;
                    }
                    else
                    {
                        // Uses a tick-based name so each call gets its own file in the folder of
                        // url.
                        url = Path.Combine(Path.GetDirectoryName(url), DateTime.Now.Ticks.ToString() + "_data_assembly.obj");
                        if (!File.Exists(url))
                            this.DeleteFile(url);
                        writer_b = new StreamWriter(url);
                        writers.Add(writer_b);
                    }
                }
            }
            else
            {//缺失文件
                // With no file at url, a new writer overwrites it and is appended to writers. The
                // previous writer_b stays open in writers; WriteOBJFile closes them all.
                writer_b = new StreamWriter(url);
                writers.Add(writer_b);
            }
            return writer_b;
        }

        /// <summary>
        /// Opens the writer for currPath.obj. Only when performent is 1 or 3 does it continue: it
        /// reopens that file for appending, writes the header comment lines, and pre-opens numbered
        /// writers in a data folder, or in a folder named after baseinfo.Remark.
        /// </summary>
        public void IntiaObjHeader()
        {
            InitiaWriter(entryParameter.currPath + ".obj", false);
            if (entryParameter.performent == 3 || entryParameter.performent == 1)
            {
                // writer_b now holds the .obj file open, so its header lines all go through it.
                writer_b = InitiaWriter(entryParameter.currPath + ".obj");
                //变色
                this.colorStr = COM.getColors();
                COM.SetFileText(entryParameter.currPath + ".obj", "#MTL clrxxx_usr4", stream: writer_b);
                COM.SetFileText(entryParameter.currPath + ".obj", "#MTL new_color", stream: writer_b);
                COM.SetFileText(entryParameter.currPath + ".obj", "#MTL file://data.mtl", stream: writer_b);
                COM.SetFileText(entryParameter.currPath + ".obj", "#MTL 其他", stream: writer_b);
                //手动录入
                COM.SetFileText(entryParameter.currPath + "_type.obj", "#MTL new_status_usr1", stream: writer_b);
                COM.SetFileText(entryParameter.currPath + "_type.obj", "#MTL file://data_type.mtl", stream: writer_b);
                //分级器赋色
                COM.SetFileText(entryParameter.currPath + "_gradation.obj", "#MTL new_gradation_usr1", stream: writer_b);
                COM.SetFileText(entryParameter.currPath + "_gradation.obj", "#MTL file://data_gradation.mtl", stream: writer_b);
                //按标记过滤着色 data_tag
                COM.SetFileText(entryParameter.currPath + ".obj", "#MTL new_tag_usr2", stream: writer_b);
                COM.SetFileText(entryParameter.currPath + ".obj", "#MTL file://data_tag.mtl", stream: writer_b);
                //WBS 过滤着色 data_wbs
                COM.SetFileText(entryParameter.currPath + ".obj", "#MTL new_wbs_usr3", stream: writer_b);
                COM.SetFileText(entryParameter.currPath + ".obj", "#MTL file://data_wbs.mtl", stream: writer_b);
                //注释过滤着色 data_explain
                COM.SetFileText(entryParameter.currPath + ".obj", "#MTL new_explain_usr3", stream: writer_b);
                COM.SetFileText(entryParameter.currPath + ".obj", "#MTL file://data_explain.mtl", stream: writer_b);
                string url = "";
                if (entryParameter.baseinfo.Remark != null && entryParameter.baseinfo.Remark != "")
                {
                    // Hyphens and spaces in Remark become underscores, so "Phase 1-A" names the
                    // folder Phase_1_A.
                    url = Path.Combine(entryParameter.currPath, entryParameter.baseinfo.Remark.Replace("-", "_").Replace(" ", "_"));
                    if (!Directory.Exists(url))
                        Directory.CreateDirectory(url);
                    // These two lines go through writer, not writer_b.
                    COM.SetFileText(url + ".obj", "#MTL new_pharse_usr1", stream: writer);
                    COM.SetFileText(url + ".obj", "#MTL file://data_pharse.mtl", stream: writer);
                }
                else
                    url = Path.Combine(entryParameter.currPath, "data");
                COM.CreatePath(url);
                // Each missing file gets a newly opened writer that becomes writer_b. After the
                // loop, writers holds up to 40 more entries, and writer_b is the last one opened.
                for (int i = 1; i <= 40; i++)
                {//预先生成40
                    string fileUrl = Path.Combine(url, i + "_data_assembly.obj");
                    // Numbers whose file already exists are skipped, so a rerun into the same
                    // folder opens no writer for them.
                    if (File.Exists(fileUrl))
                        continue;
                    InitiaWriter(fileUrl);
                }
            }
        }
        /// <summary>
        /// Paths come from the entryParameter field, which must already be set; pEntryParameter
        /// supplies only performent. writer becomes the middle entry of writers, index 20 when
        /// there are 41. index_v_number becomes dicVnIndex.Count / writers.Count with integer
        /// division: 3 entries and 2 writers give 1.
        /// </summary>
        public void DoObj(EntryParameter pEntryParameter)
        {
            //处理分段导出
            InitiaWriter(entryParameter.currPath + ".obj", false);
            if (writers.Count == 0)
                InitiaWriter(entryParameter.currPath + ".obj");
            // Add throws if key 0 already exists, for example after a vertex was written at index
            // 0.
            if (objEntry.dicData.Count == 1 && pEntryParameter.performent == 1)
                dicVnIndex.Add(0, 0);
            writer = writers[writers.Count / 2];
            index_v_number = dicVnIndex.Count / writers.Count;
        }

        #region 颜色判定
        private static void GetColor(string dll_path, out double r, out double g, out double b)
        {
            string value = "";
            string[] rgbs;
            if (!string.IsNullOrEmpty(value)) // 赋值了颜色
            {
                rgbs = value.Split('|');
                if (rgbs.Length != 3) //原有库无颜色设置  或赋值不正确
                {
                    r = 178; g = 178; b = 178;
                    return;
                }
                //匹配库中颜色
                string[] values = rgbs[0].Split(',');
                r = Convert.ToDouble(values[0]);
                values = rgbs[1].Split(',');
                g = Convert.ToDouble(values[0]);
                values = rgbs[2].Split(',');
                b = Convert.ToDouble(values[0]);
                if (r >= 178 && g >= 178 && b >= 178) // 颜色太亮 使用默认颜色
                {
                    r = 178; g = 178; b = 178;
                    return;
                }
                r = r / 255;
                g = g / 255;
                b = b / 255;
                return;
            }
            r = 178; g = 178; b = 178;
        }

        private static void GetColor_File(string fileName, out double r, out double g, out double b)
        {
            string[] sourceLines = File.ReadAllLines(fileName, System.Text.Encoding.Default);
            int charIndex;
            if (sourceLines.Length == 1)
            {
                charIndex = 1;
                r = Convert.ToDouble(sourceLines[0].Substring(0, charIndex++).TrimStart());
                sourceLines[0] = sourceLines[0].Substring(charIndex - 1);
                g = Convert.ToDouble(sourceLines[0].Substring(0));
                b = Convert.ToDouble(sourceLines[0].Substring(1));
                r = r / 255d;
                g = g / 255d;
                b = b / 255d;
                return;
            }
            charIndex = 3;
            r = Convert.ToDouble(sourceLines[0].Substring(0, charIndex++).TrimStart());
            sourceLines[0] = sourceLines[0].Substring(charIndex - 1);
            charIndex = 3;
            g = Convert.ToDouble(sourceLines[0].Substring(0));
            sourceLines[0] = sourceLines[0].Substring(charIndex - 1);
            b = Convert.ToDouble(sourceLines[0].Substring(0));
            r = r / 255d;
            g = g / 255d;
            b = b / 255d;
        }

        private static void GetColor_Url(string colorStr, out double r, out double g, out double b)
        {
            string[] rgbs;
            if (!string.IsNullOrEmpty(colorStr)) // 赋值了颜色
            {
                rgbs = colorStr.Split('|');
                if (rgbs.Length != 3) //原有库无颜色设置  或赋值不正确
                {
                    r = 178; g = 178; b = 178;
                    return;
                }

                //匹配库中颜色
                string[] values = rgbs[0].Split(',');
                r = Convert.ToDouble(values[0]);
                values = rgbs[1].Split(',');
                g = Convert.ToDouble(values[0]);
                values = rgbs[2].Split(',');
                b = Convert.ToDouble(values[0]);
                if (r >= 178 && g >= 178 && b >= 178) // 颜色太亮 使用默认颜色
                {
                    r = 178; g = 178; b = 178;
                    return;
                }
                r = r / 255;
                g = g / 255;
                b = b / 255;
                return;
            }
            r = 178; g = 178; b = 178;
        }
        #endregion
        /// <summary>
        /// Returns a fixed label when url contains the marker text. Otherwise it returns the file
        /// decoded as UTF-8 with invalid bytes rejected, which keeps a leading byte-order mark as a
        /// U+FEFF character. A missing file or invalid UTF-8 yields an empty string.
        /// </summary>
        public static string getCompileStr(int isComplile, string url)
        {
            try
            {
                if (url.Contains("省略版"))
                {
                    return "简略版";
                }
                return new UTF8Encoding(false, true).GetString(File.ReadAllBytes(url));
            }
            catch (Exception ex)
            {
                return "";
            }
        }
    }

    public delegate void ValueChangedEventHandler(object sender, ValueEventArgs e);

    //添加进度条
    public class ValueEventArgs : EventArgs
    {
        int val;
        public ValueEventArgs(string message)
        {
            this.Message = message;
        }
        public string Message { get; set; }
        /// <summary>
        /// Stays 0 until set. The constructor sets only Message.
        /// </summary>
        public int Value
        {
            set { this.val = value; }
            get { return this.val; }
        }
    }
}
