/*
 * Exports the Tekla objects selected in the model to Wavefront OBJ and MTL files under the working
 * folder's SDD_Model directory. Export resets the shared dictionaries through Init and gathers the
 * top objects of the selection through GetSelectTopAsses. It numbers those objects from 1 and
 * hands them in batches of ten to thread-pool tasks, where each object goes to a new Exporter_Obj
 * under a lock on entryParameter. Meanwhile, on the calling thread, Export truncates the OBJ file
 * to its mtllib header, writes one material per collected color with Writemtl and returns without
 * waiting; ValueChanged is raised once every task has finished.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SQLite;
using Tekla.Structures.Model;
using TeklaClient.Entry;
using TeklaClient.Sqlite;


namespace TeklaClient
{
    public class Exporter
    {
        // The entry parameter, not supposed to be mutable
        public EntryParameter entryParameter;

        //Some 'sharding' lists for mutli-threading environment
        private ConcurrentDictionary<string, string> colors;
        /// <summary>
        /// Init replaces both at the start of each Export, every Exporter_Obj.Export call receives
        /// both, and Writemtl turns the entries of colors into materials.
        /// </summary>
        private ConcurrentDictionary<string, string> idList;

        public bool Export()
        {

            if (Init())
            {
                var model = new Model();
                //all objects, to selected objects
                var topAsses = new HashSet<ModelObject>();
                var bookMarkers = new HashSet<ModelObject>();
                // Fills topAsses with the top object of each selected part and bookMarkers with
                // the parts themselves; when no part is selected, the bolts of the whole model are
                // used instead.
                GetSelectTopAsses(model, ref topAsses, ref bookMarkers);

                var indexer = 1;
                var objIndexList = new System.Collections.Concurrent.ConcurrentDictionary<int, ModelObject>();
                // Keys run from 1 to count in the order the HashSet yields, matching the 1-based
                // loop below and its Skip(index - 1).
                foreach (var topAssembly in topAsses) objIndexList.TryAdd(indexer++, topAssembly);

                var objExportRate = 10;
                var count = topAsses.Count;

                //Create tasks and pass them nice iterators (i) that point ot models
                Task<int>[] copyDone = new Task<int>[(count + objExportRate - 1) / objExportRate];
                // (count + 9) / 10 rounds up: count 25 gives three tasks, i takes 1, 11 and 21,
                // and i / 10 puts them in slots 0, 1 and 2. Count 0 gives an empty array, no task,
                // and a WhenAll that completes at once.
                for (var i = 1; i <= count; i = i + objExportRate)
                {
                    // A for loop shares one i across all iterations, so each lambda needs its own
                    // copy; capturing i directly would let a task read a later value.
                    int index = i;
                    copyDone[i / objExportRate] = Task<int>.Run(() =>
                    {
                        // With count 25, the batch at index 21 sees 21 + 10 > 25 and takes
                        // everything after the first 20 entries, which is five objects; the batch
                        // at 11 skips ten entries and takes ten. Positions follow the dictionary's
                        // enumeration.
                        var batch = (index + objExportRate > count) ?
                            objIndexList.Skip(index - 1).Select(t => t.Value) :
                            objIndexList.Skip(index - 1).Take(objExportRate).Select(t => t.Value);

                        foreach (var obj in batch)
                        {
                            // Every hand-over extends the shared entryParameter.currPath and
                            // rewrites the conversion info, so one object is handed over at a time.
                            lock (entryParameter)
                            {
                                // Each object gets a new Exporter_Obj that carries the same
                                // entryParameter, set up by IntiaObjHeader and then DoObj before
                                // its Export call.
                                var exporterObj = new Exporter_Obj { entryParameter = entryParameter };
                                exporterObj.IntiaObjHeader();
                                exporterObj.DoObj(entryParameter);
                                // index is the batch's first position, so every object in one
                                // batch receives the same number, for example 11 for every object
                                // of the second batch.
                                exporterObj.Export(obj, index, entryParameter, idList, colors);
                            }
                        }
                        return 0;

                    }
                    );
                }


                // Truncates the file named after the model up to its first dot, so a model named
                // Bridge.db1 gives Bridge.obj. Only the mtllib header remains, and Close flushes
                // it; the tasks above may still be running at this point.
                InitiaWriter(model.GetInfo().ModelName.Split('.')[0] + ".obj").Close();
                Writemtl();

                // This continuation raises ValueChanged with the success message once all batches
                // have ended. It has no continuation options, so it runs whether the tasks
                // completed or faulted.
                System.Threading.Tasks.Task<int>.WhenAll(copyDone).ContinueWith((t) => { OnValueChanged(new ValueEventArgs("导出成功！")); });
            }
            else
            {
                return false;
            }

            {
                InitiaWriter("5340000.obj").Close();
                //foreach vertex to write
                var content = "v " + 1234 + " " + 1234005 + " " + 11234.0 + "\r\n";

                //Write myself own new line... just for pretty
                content += "\r\n";


                using (var faceWriter = InitiaWriter("face.obj"))
                    faceWriter.Write(Encoding.UTF8.GetString(Encoding.ASCII.GetBytes(content)));
            }

            return true;
        }

        #region // init

        /// <summary>
        /// Resets the dictionaries shared with every object export, so colors and ids from an
        /// earlier Export never reach the new run's MTL file.
        /// </summary>
        private bool Init()
        {
            colors = new ConcurrentDictionary<string, string>();
            idList = new ConcurrentDictionary<string, string>();

            try
            {
                return true;

            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private void GetAllTopAsses(Model model, ref HashSet<ModelObject> topAssemblies, ref HashSet<ModelObject> parts)
        {
            // 获取零件
            var ct = new ContentFilterExpressions.ContentType();
            var ccf = new ContentFilterExpression(ct, null);
            var cf = new ContentFilter();
            cf.AddFilterExpression(ccf);
            cf.InclusionType = ContentFilter.FilterInclusionType.INCLUDE_ALL;

            ModelObjectEnumerator mo;
            mo = model.GetModelObjectSelector().GetObjectsByFilter(cf);
            while (mo.MoveNext())
            {
                var part = mo.Current as Part;
                if (part != null)
                {
                    parts.Add(part);
                }
            }

            if (parts.Count == 0)
            {
                mo = model.GetModelObjectSelector().GetAllObjectsWithType(ModelObject.ModelObjectEnum.BOLT, ModelObject.ModelObjectEnum.BOLT_ARRAY);
                while (mo.MoveNext())
                {
                    var bolt = mo.Current as BaseBolt;
                    if (bolt != null)
                    {
                        parts.Add(bolt);
                    }
                }
            }
            foreach (var obj in parts)
            {
                ModelObject top = null;
                var assembly = obj.GetAssembly();
                var part = obj as Part;

                // If the current object is assembly
                if (obj as Assembly != null && obj.GetClassType() == 1002)
                {
                    top = obj;
                    topAssemblies.Add(top);
                    continue;
                }

                // If current object is Part but not in Assembly
                if (assembly == null && part != null)
                {
                    top = obj;
                    topAssemblies.Add(top);
                    continue;
                }

                // If not in assembly(top) but in other assembly(sub)
                if (assembly != null && obj != assembly.GetTopAssembly() && parts.Contains(assembly))
                    continue;

                // Otherwise
                if (assembly != null) top = assembly.GetTopAssembly();

                // TopAssembly ??
                if (top == null) continue;

                topAssemblies.Add(top);
            }
        }

        /// <summary>
        /// Maps each collected part to the object that heads its export: a part outside any
        /// assembly stands for itself, and other objects give their assembly's top assembly.
        /// Objects for which no top is found are dropped.
        /// </summary>
        private void GetSelectTopAsses(Model model, ref HashSet<ModelObject> topAssemblies, ref HashSet<ModelObject> parts)
        {
            // 获取零件
            ModelObjectEnumerator mo;
            // Only Part objects in the selection are kept here; other selected objects are
            // skipped.
            mo = model.GetModelObjectSelector().GetSelectedObjects();
            while (mo.MoveNext())
            {
                var part = mo.Current as Part;
                if (part != null)
                {
                    parts.Add(part);
                }
            }

            if (parts.Count == 0)
            {
                // The fallback takes every bolt and bolt array in the model, not only selected
                // ones, so parts then holds BaseBolt objects.
                mo = model.GetModelObjectSelector().GetAllObjectsWithType(ModelObject.ModelObjectEnum.BOLT, ModelObject.ModelObjectEnum.BOLT_ARRAY);
                while (mo.MoveNext())
                {
                    var bolt = mo.Current as BaseBolt;
                    if (bolt != null)
                    {
                        parts.Add(bolt);
                    }
                }
            }
            foreach (var obj in parts)
            {
                ModelObject top = null;
                var assembly = obj.GetAssembly();
                var part = obj as Part;

                // If the current object is assembly
                if (obj as Assembly != null && obj.GetClassType() == 1002)
                {
                    top = obj;
                    topAssemblies.Add(top);
                    continue;
                }

                // If current object is Part but not in Assembly
                if (assembly == null && part != null)
                {
                    top = obj;
                    topAssemblies.Add(top);
                    continue;
                }

                // If not in assembly(top) but in other assembly(sub)
                if (assembly != null && obj != assembly.GetTopAssembly() && parts.Contains(assembly))
                    continue;

                // Otherwise
                if (assembly != null) top = assembly.GetTopAssembly();

                // TopAssembly ??
                if (top == null) continue;

                topAssemblies.Add(top);
            }
        }

        /// <summary>
        /// Overwrites a file that already exists, so a second export starts it afresh. The SDD_Model
        /// folder must exist or the constructor throws. The caller owns the returned writer and closes it.
        /// </summary>
        private StreamWriter InitiaWriter(string name, bool withMtl = true)
        {
            // Environment variables are expanded in the folder part only, so a working folder such
            // as %TEMP% becomes a full path before the name is appended.
            string fileName = Environment.ExpandEnvironmentVariables(entryParameter.RworkingFolder + @"/SDD_Model/") + name;
            var ret = new StreamWriter(fileName, false, Encoding.ASCII);

            // The header points at a material file named like the OBJ file up to its first dot, so
            // face.obj yields mtllib face.mtl. With Encoding.ASCII, any non-ASCII character is
            // written as a question mark.
            if(withMtl)
                ret.WriteLine("mtllib " + name.Split('.')[0] + ".mtl");
            
            return ret;
        }

        /// <summary>
        /// Writemtl names its file from RmodelName up to its first dot, as the OBJ header names it,
        /// and does not expand environment variables.
        /// </summary>
        private void Writemtl()
        {
            var strPath = entryParameter.RworkingFolder + @"/SDD_Model/" + entryParameter.RmodelName.Split('.')[0] + ".mtl";

            // The old file is deleted so that opening it in append mode below still starts from an
            // empty file.
            if (File.Exists(strPath))
                File.Delete(strPath);

            var streamWriter = new StreamWriter(strPath, true);
            // Writes one material block per colors entry. The key becomes the material name, and
            // the value is written verbatim after Kd, so it must already hold the three diffuse
            // components. An empty dictionary leaves an empty file.
            foreach (KeyValuePair<string, string> color in colors)
            {
                streamWriter.WriteLine("newmtl " + color.Key);
                streamWriter.WriteLine("illum 1");
                streamWriter.WriteLine("Kd " + color.Value);
                streamWriter.WriteLine("Ks 1.000000 1.000000 1.000000");
                // WriteLine adds its own line break after the string, so each block ends with two
                // line breaks.
                streamWriter.WriteLine("\r\n");
            }
            streamWriter.Flush();
            streamWriter.Close();
        }

        private static void GetColor(string elementId, out double red, out double green, out double blue)
        {
            red = 0.8;
            green = 0.8;
            blue = 0.8;

            if (VService.ApiURI == null) GetColor_File(elementId, out red, out green, out blue);
            else GetColor_Url(elementId, out red, out green, out blue);
        }

        private static void GetColor_File(string elementId, out double red, out double green, out double blue)
        {
            red = 0.8;
            green = 0.8;
            blue = 0.8;
            var uar = VSettings.Settings.ConvertInfo.UseAndResource;
            var strPath = uar + @"/revit_" + VSettings.Settings.JobId + @"/element_color_properties/" + elementId + ".elementcolorproperties.json";
            {
                var json_str = File.ReadAllText(strPath);
                dynamic json_temp = Newtonsoft.Json.JsonConvert.DeserializeObject(json_str);
                red = json_temp.Red;
                green = json_temp.Green;
                blue = json_temp.Blue;
            }
        }

        private static void GetColor_Url(string elementId, out double red, out double green, out double blue)
        {

            red = 0.8;
            green = 0.8;
            blue = 0.8;
            string url = VService.UseAndResourceUrl + @"/revit_" + VSettings.Settings.JobId + @"/element_color_properties/" + elementId + ".elementcolorproperties.json";

            string json_str = Requestor.GetContent(url);
            if (json_str == null) return;
            dynamic json_temp = Newtonsoft.Json.JsonConvert.DeserializeObject(json_str);

            red = json_temp.Red;
            green = json_temp.Green;
            blue = json_temp.Blue;
        }

        private void getConvertInfoJson(Model model)
        {
            string strPath = entryParameter.RworkingFolder + @"\" + entryParameter.RmodelName.Split('.')[0] + ".ConvertInfo.json";
            string content = File.ReadAllText(strPath);
            dynamic json_temp = Newtonsoft.Json.JsonConvert.DeserializeObject(content);
            VSettings.Settings.ConvertInfo.Defaultunits = json_temp.Defaultunits;
            VSettings.Settings.ConvertInfo.Svfrevision = json_temp.Svfrevision;
            VSettings.Settings.ConvertInfo.Tessellation_surface_deflection = json_temp.Tessellation_surface_deflection;
            VSettings.Settings.ConvertInfo.UseAndResource = json_temp.UseAndResource;
            VSettings.Settings.ConvertInfo.VersionNO = json_temp.VersionNO;

            File.Delete(strPath); // We don't want to save this in Sqlite !! 
        }

        #endregion



        public event ValueChangedEventHandler ValueChanged;

        /// <summary>
        /// Runs handlers on whatever thread calls it. From Export that is the WhenAll continuation,
        /// which can be a thread-pool thread, so UI handlers have to marshal.
        /// </summary>
        public void OnValueChanged(ValueEventArgs e)
        {
            // With no subscriber the event is null and the message is dropped.
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
    }
}
