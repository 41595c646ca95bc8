/*
 * Exports a structural model's grids. Each grid becomes line or arc geometry. Its coordinates are
 * divided by units and shifted by an offset taken from locationPoint. The levels are then sorted
 * by elevation and written as Grid.json beside outPath. CollectGrids drives the run and calls
 * GenerateGrid once per grid. GenerateGrid builds GridLine results through getGridLine and, for
 * polar grids, expands and relabels arc and line segments from PolarLabelNames. CollectGrids also
 * records a "Grids" row in two tables of a 1.sqlite database in the same folder, through the
 * shared SqliteConnection. Set units, outPath and locationPoint before calling CollectGrids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TeklaClient.Sqlite;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model.UI;
using Newtonsoft.Json;
using System.IO;

namespace TeklaClient.Grid
{
    public partial class ExportGrid
    {
        /// <summary>
        /// Divisor for every coordinate and radius that CollectGrids writes, and for the
        /// locationPoint offsets; with zero, every output becomes infinite or NaN.
        /// </summary>
        public double units;
        /// <summary>
        /// Only its folder and file name are used: the folder receives Grid.json and 1.sqlite, and
        /// the file name and full path go into the model_drawing row.
        /// </summary>
        public string outPath;
        /// <summary>
        /// Indexes 1 and 9 are read, so the list needs at least ten entries.
        /// </summary>
        public List<double> locationPoint;

        /// <summary>
        /// 采集顶层导出对象
        /// </summary>
        /// <param name="pLevelObjects"></param>
        public void CollectGrids(HashSet<ModelObject> pLevelObjects)
        {
            // Holds one entry per grid that GenerateGrid converts; grids for which it returns null
            // are left out.
            List<GridLevelOutput> _gridLevelOutput = new List<GridLevelOutput>();
            // The offsets are in output units, so they are subtracted after each coordinate is
            // divided. With units 1000 and locationPoint[1] 5000, xOffset is 5, and a raw X of
            // 12000 is exported as 7.
            double xOffset = locationPoint[1] / units;
            double yOffset = locationPoint[9] / units;
            foreach (var item in pLevelObjects)
            {
                #region 对每个层级采集
                // Objects in the set that are not grids are ignored.
                if (item is Tekla.Structures.Model.Grid)
                {
                    GridResult _output = GenerateGrid(item);

                    if (_output != null)
                    {
                        Tekla.Structures.Model.Grid _grid = (Tekla.Structures.Model.Grid)item;
                        GridLevelOutput _glo = new GridLevelOutput();
                        _glo.LevelName = _grid.Name;
                        _glo.LeveElevation = _grid.Elevation;

                        // A cyclic grid is exported under MultiGridOutput with Line null, and a
                        // non-cyclic one under GridOutput with Arc null, so each level fills only
                        // one of the two.
                        if (_grid.IsCyclic)
                        {
                            // The list holds only the single arc that GenerateGrid returned, so
                            // the loop below adds one MultiGridS entry.
                            List<GridArc> _listarc = new List<GridArc> { _output as GridArc };
                            _glo.MultiGridOutput = new MultiGridOutput();
                            _glo.MultiGridOutput.MultiGridS = new List<MultiGridS>();
                            foreach (GridArc item1 in _listarc)
                            {
                                MultiGridS _multis = new MultiGridS();
                                _multis.LabelName = item1.LabelName;
                                _multis.LabelSide = item1.LabelSide;
                                GridArcOutput arcoutput = new GridArcOutput();
                                arcoutput.LabelName = item1.LabelName;
                                arcoutput.LabelSide = item1.LabelSide;
                                arcoutput.Radius = item1.Radius / units;
                                arcoutput.CenterPoint = new XY();
                                arcoutput.CenterPoint.X = item1.CenterPoint.X / units - xOffset;
                                arcoutput.CenterPoint.Y = item1.CenterPoint.Y / units - yOffset;
                                arcoutput.StartPoint = new XY();
                                arcoutput.StartPoint.X = item1.StartPoint.X / units - xOffset;
                                arcoutput.StartPoint.Y = item1.StartPoint.Y / units - yOffset;
                                arcoutput.EndPoint = new XY();
                                arcoutput.EndPoint.X = item1.EndPoint.X / units - xOffset;
                                arcoutput.EndPoint.Y = item1.EndPoint.Y / units - yOffset;
                                // Adding 360, then subtracting it once if the result is above 360,
                                // moves an angle in (-360, 360] into (0, 360]. So -90 becomes 270,
                                // 30 stays 30, and 0 becomes 360 rather than 0.
                                arcoutput.StartAngle = item1.StartAngle + 360;
                                if (arcoutput.StartAngle > 360) arcoutput.StartAngle -= 360;
                                arcoutput.EndAngle = item1.EndAngle + 360;
                                if (arcoutput.EndAngle > 360) arcoutput.EndAngle -= 360;
                                _multis.GridOutput = new GridOutput();
                                _multis.GridOutput.Line = null;
                                _multis.GridOutput.Arc = new List<GridArcOutput>();
                                _multis.GridOutput.Arc.Add(arcoutput);
                                _glo.MultiGridOutput.MultiGridS.Add(_multis);
                            }
                        }
                        else
                        {
                            // A straight grid exports only its two end points, with the same
                            // scaling and offset as the arc points.
                            GridOutput _gridoutput = new GridOutput();
                            _gridoutput.Arc = null;
                            GridLine _line = _output as GridLine;
                            GridLineOutput gridlineoutput = new GridLineOutput();
                            gridlineoutput.LabelName = _line.LabelName;
                            gridlineoutput.LabelSide = _line.LabelSide;
                            gridlineoutput.StartPoint = new XY();
                            gridlineoutput.StartPoint.X = _line.StartPoint.X / units - xOffset;
                            gridlineoutput.StartPoint.Y = _line.StartPoint.Y / units - yOffset;
                            gridlineoutput.EndPoint = new XY();
                            gridlineoutput.EndPoint.X = _line.EndPoint.X / units - xOffset;
                            gridlineoutput.EndPoint.Y = _line.EndPoint.Y / units - yOffset;
                            _gridoutput.Line = new List<GridLineOutput>();
                            _gridoutput.Line.Add(gridlineoutput);
                            _glo.GridOutput = _gridoutput;
                        }
                        _gridLevelOutput.Add(_glo);

                    }
                }
                #endregion
            }
            // Levels are ordered by ascending elevation before serialisation.
            var _gridjson = JsonConvert.SerializeObject(_gridLevelOutput.OrderBy(c => c.LeveElevation));

            // Parsing the text back into a dynamic JSON token lets ToString emit indented JSON
            // text for the file.
            var _gridjsonarray = JsonConvert.DeserializeObject<dynamic>(_gridjson);

            // A backslash is appended to the folder of outPath, so the database and the JSON file
            // sit beside the exported file.
            string _outfolder = Path.GetDirectoryName(outPath) + "\\";

            // instance returns the shared connection; the path given here takes effect only if no
            // shared instance is open yet. The row keyed "Grids" records the output file with
            // every counter and status at zero.
            SqliteConnection.instance(_outfolder + "1.sqlite").Add(new model_drawing
            {
                _id = "Grids",
                file_name = Path.GetFileName(outPath),
                file_path = outPath,
                description = null,
                folder_path = _outfolder,
                source_id = null,
                sub_collection_name = null,
                drawing_already = 0,
                drawing_cancel = 0,
                drawing_display = 0,
                drawing_end = 0,
                drawing_fail = 0,
                drawing_status = 0,
                drawing_sum = 0,
                model_already = 0,
                model_cancel = 0,
                model_display = 0,
                model_end = 0,
                model_fail = 0,
                model_status = 0,
                model_sum = 0
            });

            // The matching model_drawing_rvtid row uses "Grids" for both ids, which ties it to the
            // drawing row above.
            SqliteConnection.instance(_outfolder + "1.sqlite").Add(new model_drawing_rvtid
            {
                rvt_id = "Grids",
                tekla_guid = "Grids",
            });


            // The old Grid.json is deleted and the new text written inside TaskAssist.RunTask. Any
            // exception there is caught and dropped, so a failed write does not reach the caller.
            TaskAssist.RunTask(() =>
            {
                try
                {
                    if (File.Exists(System.IO.Path.GetDirectoryName(outPath) + "\\Grid.json")) File.Delete(System.IO.Path.GetDirectoryName(outPath) + "\\Grid.json");

                    File.WriteAllText(System.IO.Path.GetDirectoryName(outPath) + "\\Grid.json", _gridjsonarray.ToString());
                }
                catch
                {
                }
            });

            // The message is shown once the write has been handed to TaskAssist.RunTask, even when
            // no grid was exported.
            System.Windows.MessageBox.Show("导出轴网完成");
        }

        /// <summary>
        /// 轴网转换
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private GridResult GenerateGrid(ModelObject m)
        {
            // Callers pass only Grid objects; the cast throws for anything else.
            Tekla.Structures.Model.Grid _grid = (Tekla.Structures.Model.Grid)m;

            // GetLocationPoint yields the two grid planes, and getGridLine turns each into a
            // GridLine with raw model coordinates.
            _grid.GetLocationPoint(out GridPlane _xline, out GridPlane _yline);

            GridResult _xGrid = getGridLine(_xline);
            // Grids with a non-zero PolarSize mark their results SpaceX or SpaceY, and others
            // Xline or Yline. This overwrites the Xline that getGridLine sets.
            _xGrid.GridType = _grid.PolarSize == 0 ? gridType.Xline : gridType.SpaceX;

            List<GridResult> _xGridResult = new List<GridResult>();
            // For a cyclic grid the X list starts from the first arc of PolarLabelNames; otherwise
            // it starts from the X line itself.
            if (_grid.IsCyclic)
                _xGridResult.Add(_grid.PolarLabelNames().ArcOutputS.FirstOrDefault());
            else
                _xGridResult.Add(_xGrid as GridLine);


            GridResult _yGrid = getGridLine(_yline);
            _yGrid.GridType = _grid.PolarSize == 0 ? gridType.Yline : gridType.SpaceY;

            List<GridResult> _yGridResult = new List<GridResult>();
            if (_grid.IsCyclic)
                _yGridResult.Add(_yGrid as GridArc);
            else
                _yGridResult.Add(_yGrid as GridLine);

            MultiGridLines _multiOutput = null;

            // _multiOutput stays null when PolarSize is zero. The cyclic blocks below dereference
            // it, so a cyclic grid needs PolarSize above zero.
            if (_grid.PolarSize > 0)
                _multiOutput = _grid.PolarLabelNames();


            #region 处理Arc数据  径线90 纬线0
            if (_grid.IsCyclic)
            {
                GridArc _arc = null;
                #region 纬线数据更新到径向
                // Level 1 is expanded from the starting arc. With LabelCounts[0] equal to 12,
                // _xLength is ceil(360 / 12) = 30, so the loop makes 12 * 30 - 1 = 359 calls to
                // RecursiveData, each appended to the X list.
                if (_multiOutput.LabelCounts.Count > 1)
                {
                    _arc = _xGridResult.LastOrDefault() as GridArc;
                    var _tempresult = _arc;
                    int _xLength = ((double)360 / _multiOutput.LabelCounts[0]) <= 0 ? 1 : (int)Math.Ceiling((double)360 / _multiOutput.LabelCounts[0]);
                    for (int xIndex = 1; xIndex < _multiOutput.LabelCounts.FirstOrDefault() * _xLength; xIndex++)
                    {
                        // RecursiveData may replace the seed through ref. A non-null replacement
                        // becomes the seed of the next call, so each step chains from the previous
                        // one.
                        GridResult _tempresult1 = _tempresult;
                        _xGridResult.Add(RecursiveData(_grid, ref _tempresult1, 1, _arc, true));
                        if (_tempresult1 != null) _tempresult = (GridArc)_tempresult1;
                    }
                }

                // Levels from 2 up to the last count get one RecursiveData call each, seeded with
                // the last label of the last line output. AllocationLabelName then supplies the
                // label list for the next level. _arc is the arc set in the level 1 block, which
                // always runs when there are more than two counts.
                if (_multiOutput.LabelCounts.Count > 2)
                {
                    var _templabel = _multiOutput.LineOutputS.LastOrDefault().LabelNames;
                    var _tempresult = _arc;
                    for (int xIndex = 2; xIndex < _multiOutput.LabelCounts.Count; xIndex++)
                    {
                        GridResult _tempresult1 = _tempresult;
                        _xGridResult.Add(RecursiveData(_grid, ref _tempresult1, xIndex, _templabel.LastOrDefault(), true));
                        _templabel = AllocationLabelName(_templabel);
                        if (_tempresult1 != null) _tempresult = (GridArc)_tempresult1;
                    }
                }
                #endregion
            }
            #endregion


            #region 处理Arc数据  径线90 纬线0
            if (_grid.IsCyclic)
            {
                GridArc _arc = null;
                #region 径向数据更新到纬线
                if (_multiOutput.LabelCounts.Count > 1)
                {
                    // The Y list is extended the same way: one RecursiveData call per level from 1
                    // to the last count, with false as the last argument and the last Y result as
                    // the starting arc.
                    _arc = _yGridResult.LastOrDefault() as GridArc;
                    var _tempresult2 = _arc;
                    for (int xIndex = 1; xIndex < _multiOutput.LabelCounts.Count; xIndex++)
                    {
                        GridResult _tempresult1 = _tempresult2;
                        _yGridResult.Add(RecursiveData(_grid, ref _tempresult1, xIndex, _arc, false));
                        if (_tempresult1 != null) _tempresult2 = (GridArc)_tempresult1;
                    }
                }
                #endregion
            }
            #endregion

            if (_multiOutput != null)
            {
                // A polar grid holding both line and arc outputs is not exported; returning null
                // makes CollectGrids skip it.
                if (_multiOutput.LineOutputS.Count > 0 && _multiOutput.ArcOutputS.Count > 0) return null;

                // 编号倒序
                _multiOutput.LineOutputS = _multiOutput.LineOutputS.OrderByDescending(c => c.LabelNames).ToList();
                // The labelling loops below walk each list in this descending order and treat runs
                // of entries that share a label at one level as a group.
                _multiOutput.ArcOutputS = _multiOutput.ArcOutputS.OrderByDescending(c => c.LabelNames).ToList();

                //径向标号
                for (int xCount = 0; xCount < _multiOutput.LabelCounts.Count; xCount++)
                {
                    // Radial arcs are relabelled once per level xCount. Within a run of arcs
                    // sharing the label at that level, _tempCount counts down from the run size.
                    // Each arc takes its geometry from _xGridResult at that index, and gets the
                    // label "*a/b*", which joins its own next label with that of the arc at the
                    // same index in ArcOutputS.
                    if (_multiOutput.ArcOutputS.Count > 0 && _grid.IsCyclic)
                    {
                        GridArc _arcnew = (GridArc)_xGridResult.FirstOrDefault();

                        string _showname = "*" + _multiOutput.ArcOutputS.FirstOrDefault()._nextlabel.FirstOrDefault() + "*";
                        
                        string _lastLabelName = _multiOutput.ArcOutputS.LastOrDefault()._labels[xCount];

                        // Counts the arcs that share the last arc's label at this level; this
                        // count seeds the countdown for the first run.
                        int _tempCount = _multiOutput.ArcOutputS.Count(c => c._labels[xCount] == _lastLabelName);
                        // Angular step between arcs. When PolarSize is positive it becomes 360
                        // divided by the JNumber that GetJArcInfo derives from the first arc's
                        // angles, radius and PolarSize.
                        double jarcAngle = 360 / _multiOutput.LabelCounts.Last();
                        if (_grid.PolarSize > 0)
                        {
                            JArcInfo temp = GetJArcInfo(_arcnew.StartAngle, _arcnew.EndAngle, _arcnew.Radius, _grid.PolarSize);
                            jarcAngle = 360 / temp.JNumber;
                        }
                        double _xLength = ((double)360 / _multiOutput.LabelCounts[0]) <= 0 ? 1 : (int)Math.Ceiling((double)360 / _multiOutput.LabelCounts[0]);
                        foreach (var item in _multiOutput.ArcOutputS)
                        {
                            // Every arc must carry one label per level; a single mismatch drops
                            // the whole grid by returning null.
                            if (item._labels.Count != _multiOutput.LabelCounts.Count) return null;

                            if (_lastLabelName == item._labels[xCount])
                            {
                                // In the same run the index is lowered before it is used, both for
                                // the geometry taken from _xGridResult and for the partner label
                                // from ArcOutputS.
                                _tempCount--;

                                GridArc temp = (GridArc)_xGridResult[_tempCount];

                                // Angles are stepped back by jarcAngle and normalised. A start of
                                // 60 with jarcAngle 30 gives 60 + 360 - 30 = 390, reduced to 30; a
                                // start of 30 gives 360, which stays 360.
                                item.StartAngle = temp.StartAngle + 360 - jarcAngle;

                                if (item.StartAngle > 360) item.StartAngle -= 360;

                                item.EndAngle = temp.EndAngle + 360 - jarcAngle;
                                if (item.EndAngle > 360) item.EndAngle -= 360;

                                if (xCount == 0 || xCount % _xLength > 0)
                                {
                                    item.EndPoint = temp.StartPoint;
                                    item.StartAngle = temp.StartAngle + 360 - jarcAngle;
                                    if (item.StartAngle > 360) item.StartAngle -= 360;
                                    _showname = "*" + (item._nextlabel.FirstOrDefault() + "/" + _multiOutput.ArcOutputS[_tempCount]._nextlabel.FirstOrDefault()) + "*";
                                }
                                else
                                {
                                    item.EndPoint = temp.StartPoint;
                                    _showname = "*" + (item._nextlabel.FirstOrDefault() + "/" + _multiOutput.ArcOutputS[_tempCount]._nextlabel.FirstOrDefault()) + "*";
                                }
                                item.LabelName = _showname;
                                // The label side is the number of the polar label side minus 2,
                                // mapped back through LabelSideChange.
                                item.LabelSide = LabelSideChange.int2Side(LabelSideChange.side2Int(_grid.PolarLabelAttributes.Side) - 2);
                            }
                            else
                            {
                                // A new label starts a run. The run size is counted, geometry is
                                // copied whole from _xGridResult at that size, and only then is
                                // the index lowered for the partner label.
                                _lastLabelName = item._labels[xCount];

                                _tempCount = _multiOutput.ArcOutputS.Count(c => c._labels[xCount] == _lastLabelName);

                                GridArc temp = (GridArc)_xGridResult[_tempCount];

                                _tempCount--;
                                item.StartAngle = temp.StartAngle;
                                item.EndAngle = temp.EndAngle;
                                item.StartPoint = temp.StartPoint;
                                item.EndPoint = temp.EndPoint;
                                if (xCount == 0 || xCount % _xLength > 0)
                                {
                                    _showname = "*" + (item._nextlabel.FirstOrDefault() + "/" + _multiOutput.ArcOutputS[_tempCount]._nextlabel.FirstOrDefault()) + "*";
                                }
                                else
                                    _showname = "*" + (item._nextlabel.FirstOrDefault() + "/" + _multiOutput.ArcOutputS[_tempCount]._nextlabel.FirstOrDefault()) + "*";
                                item.LabelName = _showname;
                                item.LabelSide = LabelSideChange.int2Side(LabelSideChange.side2Int(_grid.PolarLabelAttributes.Side) - 2);
                            }

                        }
                    }
                }
                //纬向标号

                for (int xCount = 0; xCount < _multiOutput.LabelCounts.Count; xCount++)
                {

                    if (_multiOutput.LineOutputS.Count > 0)
                    {
                        // Latitude lines are relabelled the same way per level but take their
                        // points from the Y results. _yLength reads index 1, so LabelCounts needs
                        // at least two entries.
                        string _showname = "*" + _multiOutput.LineOutputS.FirstOrDefault()._nextlabel.FirstOrDefault() + "*";

                        string _lastLabelName = _multiOutput.LineOutputS.LastOrDefault()._labels[xCount];

                        int _tempCount = _multiOutput.LineOutputS.Count(c => c._labels[xCount] == _lastLabelName);

                        int _yLength = _multiOutput.LabelCounts[1];

                        foreach (var item in _multiOutput.LineOutputS)
                        {
                            if (_lastLabelName == item._labels[xCount])
                            {
                                _tempCount--;

                                // ElementAtOrDefault gives null past the end of the Y list;
                                // neither type check below then matches, and only the label and
                                // side are set.
                                GridResult temp = _yGridResult.ElementAtOrDefault(_tempCount);

                                _showname = "*" + (item._nextlabel.FirstOrDefault() + "/" + _multiOutput.LineOutputS[_tempCount]._nextlabel.FirstOrDefault()) + "*";
                                if (temp is GridLine)
                                {
                                    GridLine temp1 = (GridLine)temp;
                                    item.StartPoint = temp1.EndPoint;
                                    // When PolarSize is positive and xCount equals _yLength - 1,
                                    // CalculatePipeOrientation replaces the start point and the
                                    // end point is kept. Otherwise the end point is set to the
                                    // same Y end point as the start.
                                    if (_grid.PolarSize > 0)
                                    {
                                        if (xCount == _yLength - 1)
                                            item.StartPoint = CalculatePipeOrientation(_grid, item.StartPoint, _grid.PolarLabelAttributes.Side);
                                        else
                                            item.EndPoint = temp1.EndPoint;
                                    }
                                    else
                                        item.EndPoint = temp1.EndPoint;
                                }
                                else if (temp is GridArc)
                                {
                                    GridArc temp2 = (GridArc)temp;
                                    item.StartPoint = temp2.EndPoint;
                                    if (_grid.PolarSize > 0)
                                    {
                                        if (xCount == _yLength - 1)
                                            item.StartPoint = CalculatePipeOrientation(_grid, item.StartPoint, _grid.PolarLabelAttributes.Side);
                                        else
                                            item.EndPoint = temp2.EndPoint;
                                    }
                                    else
                                        item.EndPoint = temp2.EndPoint;
                                }
                                item.LabelName = _showname;
                                // Lines whose last label is "1" turn ParallelLeading into
                                // ParallelTrailing; every other line keeps the grid's own label
                                // side.
                                if (item._labels.LastOrDefault() == "1" && _grid.LabelAttributes.Side == LabelSide.ParallelLeading)
                                    item.LabelSide = LabelSide.ParallelTrailing;
                                else
                                    item.LabelSide = _grid.LabelAttributes.Side;
                            }
                            else
                            {
                                // Starting a new run reads the Y result at the run size before
                                // lowering the index, and uses start points instead of end points;
                                // at the last level the start point goes through
                                // CalculatePipeOrientation1.
                                _lastLabelName = item._labels[xCount];

                                _tempCount = _multiOutput.LineOutputS.Count(c => c._labels[xCount] == _lastLabelName);

                                GridResult temp = _yGridResult.ElementAtOrDefault(_tempCount);

                                _tempCount--;



                                _showname = "*" + (item._nextlabel.FirstOrDefault() + "/" + _multiOutput.LineOutputS[_tempCount]._nextlabel.FirstOrDefault()) + "*";

                                if (temp is GridLine)
                                {
                                    GridLine temp1 = (GridLine)temp;

                                    item.StartPoint = temp1.StartPoint;
                                    if (_grid.PolarSize > 0)
                                    {
                                        if (xCount == _yLength - 1)
                                            item.StartPoint = CalculatePipeOrientation1(_grid, item.StartPoint, _grid.PolarLabelAttributes.Side);
                                        else
                                            item.EndPoint = temp1.StartPoint;
                                    }
                                    else
                                        item.EndPoint = temp1.StartPoint;
                                }
                                else if (temp is GridArc)
                                {
                                    GridArc temp2 = (GridArc)temp;

                                    item.StartPoint = temp2.StartPoint;
                                    if (_grid.PolarSize > 0)
                                    {
                                        if (xCount == _yLength - 1)
                                            item.StartPoint = CalculatePipeOrientation1(_grid, item.StartPoint, _grid.PolarLabelAttributes.Side);
                                        else
                                            item.EndPoint = temp2.StartPoint;
                                    }
                                    else
                                        item.EndPoint = temp2.StartPoint;
                                }
                                item.LabelName = _showname;

                                if (item._labels.LastOrDefault() == "1" && _grid.LabelAttributes.Side == LabelSide.ParallelLeading)
                                    item.LabelSide = LabelSide.ParallelTrailing;
                                else
                                    item.LabelSide = _grid.LabelAttributes.Side;
                            }

                        }
                    }
                }
            }
            // The X-direction result: the grid line itself, or for a cyclic grid its first arc.
            return _xGridResult.FirstOrDefault();
        }
        /// <summary>
        /// 采集直线
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private GridLine getGridLine(GridPlane m)
        {
            // GridResult stores the fourth constructor argument in IsCyclic, so it holds the
            // visibility flag only until IsCyclic is reassigned from the parent grid below.
            // GridType likewise starts as Xline until GenerateGrid resets it.
            GridLine grd = new GridLine(m.LabelAttributes.Label, gridType.Xline, m.LabelAttributes.Side, m.LabelAttributes.Visible);

            // Only X and Y are kept, still in model units; CollectGrids does the scaling and
            // offsetting.
            grd.StartPoint = new XY();
            grd.StartPoint.X = m.StartPoint.X;
            grd.StartPoint.Y = m.StartPoint.Y;

            grd.EndPoint = new XY();
            grd.EndPoint.X = m.EndPoint.X;
            grd.EndPoint.Y = m.EndPoint.Y;

            grd.LabelName = m.LabelAttributes.Label;
            grd.LevelName = m.Name;
            grd.LeveElevation = m.Elevation;
            // IsCyclic comes from the Grid that the plane belongs to, fetched through its Parent
            // reference.
            grd.IsCyclic = m.Parent.GetReferenceToObject<Tekla.Structures.Model.Grid>().IsCyclic;
            grd.LabelSide = m.LabelAttributes.Side;
            return grd;
        }
        /// <summary>
        /// 计算角度2点一个核心点
        /// </summary>
        /// <param name="m">开始点 </param>
        /// <param name="as">结束点</param>
        /// <param name="by">核心点</param>
        /// <returns></returns>
        private double Angle(Point m, Point @as, Point by)
        {
            // Measures the angle at m between the directions to @as and to by, in degrees, from
            // the dot product of the two difference vectors.
            double strdx = m.X - @as.X, strdy = m.Y - @as.Y, strddis = Math.Sqrt(strdx * strdx + strdy * strdy);
            double endx = m.X - by.X, endy = m.Y - by.Y, enddis = Math.Sqrt(endx * endx + endy * endy);
            double xypow = strdx * endx + strdy * endy;

            double temp = xypow / (strddis * enddis);
            // Rounding can push the cosine just above 1, where Math.Acos returns NaN, so it is
            // clamped to 1.
            temp = temp > 1 ? 1 : temp;

            double gamma = Math.Acos(temp) * 180.0 / Math.PI;

            // The sign follows the X order of the other two points. With m at (0,0), @as at (1,0)
            // and by at (0,1) the result is +90; swapping @as and by gives -90, because strdx (0)
            // then exceeds endx (-1).
            return (strdx > endx) ? -gamma : gamma;
        }
        /// <summary>
        /// 获取Json文件
        /// </summary>
        /// <param name="m">轴网对象列表</param>
        private void GetGridJson(List<GridResult> m)
        {
            // Writes all results to one file, ordered by LevelName descending, indented, with null
            // members omitted. WriteAllText replaces any existing Grid.json in the outPath folder.
            var _gridjson = JsonConvert.SerializeObject(m.OrderByDescending(c => c.LevelName).ToList(),
                          Newtonsoft.Json.Formatting.Indented,
                          new JsonSerializerSettings
                          {
                              NullValueHandling = NullValueHandling.Ignore
                          });

            var _gridjsonarray = JsonConvert.DeserializeObject<dynamic>(_gridjson);

            File.WriteAllText(string.Format(@"{0}Grid.json", Path.GetDirectoryName(outPath) + "\\"), _gridjsonarray.ToString());
        }


    }
}
