/*
 * Runs xUnit tests for LampManager, each against a settings path in its own random temp directory.
 * Import builds an .xlsx sheet with NPOI and calls the private ReadSettingFromExcel by reflection
 * on a new manager. It stores that manager in the field, so a test can inspect its list after a
 * failed import. The tests cover loading, lookup by name, import with saving, and the error
 * messages.
 */
using FactoryControlX;
using LampHelper;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

public class LampManagerTests
{
    /// <summary>
    /// The directory is created but the file is not, so each test starts with no settings file.
    /// </summary>
    string settings = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "lamps.xml");
    LampManager manager;

    // InPortExcil opens a modal dialog, so this reads the sheet it would pick.
    void Import(string excelFile, params string[][] rows)
    {
        XSSFWorkbook workbook = new XSSFWorkbook();
        ISheet sheet = workbook.CreateSheet();
        for (int i = 0; i < rows.Length; i++)
        {
            IRow row = sheet.CreateRow(i);
            for (int j = 0; j < rows[i].Length; j++)
            {
                row.CreateCell(j).SetCellValue(rows[i][j]);
            }
        }
        using (FileStream stream = File.Create(excelFile))
        {
            workbook.Write(stream);
        }
        try
        {
            typeof(LampManager).GetMethod("ReadSettingFromExcel", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager = new LampManager(settings), new object[] { excelFile });
        }
        catch (TargetInvocationException ex)
        {
            // Rethrows the inner exception so assertions see its real type and message, not the
            // reflection wrapper.
            throw ex.InnerException;
        }
    }

    [Fact]
    public void LoadsTheListFromTheSettingsFile()
    {
        // With no settings file yet, construction is expected to give an empty list rather than
        // throw.
        Assert.Empty(new LampManager(settings).LightParmeters);
        File.WriteAllText(settings, "<ArrayOfLightManage><LightManage><Name>Run</Name><LTag>Y0</LTag></LightManage></ArrayOfLightManage>");
        LightManage light = Assert.Single(new LampManager(settings).LightParmeters);
        Assert.Equal(("Run", "Y0"), (light.Name, light.LTag));
    }

    [Fact]
    public void FindsTheFirstLampOfAName()
    {
        LampManager manager = new LampManager(settings);
        manager.LightParmeters = new List<LightManage> { new LightManage { Name = "Run", LTag = "Y0" }, new LightManage { Name = "Run", LTag = "Y1" } };
        Assert.Equal("Y0", manager.Find("Run").LTag);
        Assert.Null(manager.Find("Stop"));
    }

    [Fact]
    public void ImportsTheSheetAndSavesIt()
    {
        Import(settings + ".xlsx", new[] { "Name", "Tag" }, new[] { "Run", "Y0" }, new[] { "Fault", "Y1" });
        List<LightManage> lights = new LampManager(settings).LightParmeters;
        Assert.Equal(new[] { "Run:Y0", "Fault:Y1" }, lights.ConvertAll(light => light.Name + ":" + light.LTag));
        // Opening with FileShare.None succeeds only if the import released the workbook file.
        File.Open(settings + ".xlsx", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        Assert.ThrowsAny<Exception>(() => Import(settings + ".xlsx", new[] { "Name", "Tag" }, new[] { "Run" }));
        // The failed import's manager was loaded from the saved file, so it is expected to still
        // hold the two lamps.
        Assert.Equal(2, manager.LightParmeters.Count);
    }

    [Fact]
    public void ReportsBadInput()
    {
        // The first case writes xlsx content under an .xls name; the second has a data row with
        // only a name.
        Assert.Contains("格式有误", Assert.ThrowsAny<Exception>(() => Import(settings + ".xls", new[] { "Name", "Tag" })).Message);
        Assert.Contains("读取信息失败", Assert.ThrowsAny<Exception>(() => Import(settings + ".xlsx", new[] { "Name", "Tag" }, new[] { "Run" })).Message);
        File.WriteAllText(settings, "not xml");
        Assert.Contains("加载指示灯配置文件失败", Assert.ThrowsAny<Exception>(() => new LampManager(settings)).Message);
    }
}
