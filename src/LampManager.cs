/*
 * Keeps a list of lamp entries, each a name and tag, and saves it as XML at one path. The
 * constructor loads that XML file if it exists. An import reads names and tags from the first
 * sheet of an .xlsx workbook the user picks, replaces the list and writes it back to the same
 * path. Failures are rethrown as a new Exception whose message puts a prefix before the original
 * message, without keeping the inner exception.
 */
using FactoryControlX;
using SelvoTo.CommonLibs;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
namespace LampHelper
{
    public class LampManager
    {
        string filePath = string.Empty;
        /// <summary>
        /// Holds the entries from the last successful load or import, and is empty until then.
        /// </summary>
        List<LightManage> Lights = new List<LightManage>();
        public LampManager(string ParamFile)
        {
            filePath = ParamFile;
            if (File.Exists(filePath))
            {
                LoadLampSetting();
            }
        }

        /// <summary>
        /// Hands out the live list itself, so callers see later imports, which refill it in place.
        /// </summary>
        public List<LightManage> LightParmeters
        {
            get
            {
                return Lights;
            }

            set
            {
                Lights = value;
            }
        }

        /// <summary>
        /// Returns the first entry whose Name matches exactly, or null when none does, including on
        /// an empty list.
        /// </summary>
        public LightManage Find(string Name)
        {
            LightManage lightManage = null;
            try
            {
                lightManage= Lights.Find(item => item.Name == Name);
            }
            catch (Exception ex)
            {
                throw new Exception("参数查找失败:" + ex.Message);
            }
            return lightManage;
        }

        /// <summary>
        /// A missing file leaves the current list untouched; a deserialize error also leaves it,
        /// since the assignment never runs.
        /// </summary>
        public void LoadLampSetting()
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    return;
                }
                Lights = (List<LightManage>)Xml_Serializer.deserialize_from_xml(filePath, typeof(List<LightManage>));
            }
            catch (Exception ex)
            {
                throw new Exception("加载指示灯配置文件失败:" + ex.Message);
            }
        }
        public void InPortExcil()
        {
            try
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = "Files (*.xlsx)|*.xlsx";
                    // On Cancel nothing is read or saved.
                    DialogResult result = ofd.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        ReadSettingFromExcel(ofd.FileName);
                        Xml_Serializer.serialize_to_xml(filePath, Lights);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("导入失败" + ex.Message);
            }
        }

        private void ReadSettingFromExcel(string excelFile)
        {
            // Matches ".xlsx" anywhere in the path, so "data.xlsx.bak" also passes this check.
            if (excelFile.IndexOf(".xlsx")<0)
            {
                throw new Exception("格式有误");
            }
            // The rows are read into a new list, so a failure partway through the sheet leaves
            // the lamp list as it was.
            List<LightManage> newLights = new List<LightManage>();
            // Read-only, so closing the workbook releases the file without writing it back.
            using (XSSFWorkbook workbook = new XSSFWorkbook(excelFile, true))
            {
                ISheet sheet0 = workbook.GetSheetAt(0);
                // LastRowNum is zero-based, hence the + 1. With a header in row 0 and three data
                // rows, LastRowNum is 3 and i runs from 1 to 3.
                for (int i = 1; i < sheet0.LastRowNum + 1; i++)
                {
                    LightManage light = new LightManage();
                    IRow row = sheet0.GetRow(i);//跳过表头
                    // Rows that were never created in the sheet come back null and are skipped.
                    if (row != null)//如果获取到了第index行
                    {
                        try
                        {
                            // GetCell gives null for a missing cell, so a row without a cell in
                            // column A or B throws here and stops the whole import.
                            light.Name = row.GetCell(0).ToString();
                            light.LTag = row.GetCell(1).ToString();
                            newLights.Add(light);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("读取信息失败" + ex.Message);
                        }
                    }
                }
            }
            // Filling the same list object, rather than assigning a new one, keeps references
            // handed out by LightParmeters current.
            Lights.Clear();
            Lights.AddRange(newLights);
            Xml_Serializer.serialize_to_xml(filePath, Lights);
        }
    }
}
