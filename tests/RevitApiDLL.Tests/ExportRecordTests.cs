/*
 * Round-trip tests for the binary records the export writes. VersionRec converts between its
 * combined integer form and separate major and minor fields. A ProjectInfo written with a version
 * must be read back field by field by ProjectInfoImport. Both tests write to an in-memory stream
 * and rewind it before reading.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using RevitApiDLL;
using Xunit;

public class ExportRecordTests
{
    [Fact]
    public void VersionRecReadsTheComboValueAndWritesMajorThenMinor()
    {
        var version = new VersionRec();
        version.FromInt((int)VersionEnum.AxisX6);
        // 1601 splits as major 16 and minor 1, which is exactly the pair expected in the stream
        // below.
        Assert.Equal(1601, version.ToInt());
        Assert.Equal("ElroLia X6", VersionRec.ToStringEnums(VersionEnum.AxisX6));
        var ms = new MemoryStream();
        version.WriteToStream(new BinaryWriter(ms), "VersionInfo");
        ms.Position = 0;
        var reader = new BinaryReader(ms);
        // The two fields are written as consecutive Int32 values, major first.
        Assert.Equal((16, 1), (reader.ReadInt32(), reader.ReadInt32()));
    }

    [Fact]
    public void ProjectInfoIsReadBackByProjectInfoImport()
    {
        var png = Path.GetTempFileName();
        // The 3 x 2 size is checked again after the round trip, so the preview must survive
        // writing and reading.
        using (var bmp = new Bitmap(3, 2)) bmp.Save(png, ImageFormat.Png);
        var info = new ProjectInfo
        {
            Number = "P-7", BuildingName = "Hall", Author = "K. Kiss", ClientName = "City", Status = "Draft",
            PreviewPath = png, WorkFlowCompatible = true
        };
        var ms = new MemoryStream();
        // The writer and the reader both use UTF-16, since strings written with one encoding are
        // misread with another.
        var writer = new BinaryWriter(ms, Encoding.Unicode);
        info.WriteToStream(writer, new VersionRec { MajorVersion = 15, MinorVersion = 1 }, "ProjectData");
        // Flush pushes any buffered bytes into the stream before rewinding, so the reader sees all
        // of them.
        writer.Flush();
        ms.Position = 0;

        var read = new ProjectInfoImport();
        read.LoadFromStream(new BinaryReader(ms, Encoding.Unicode), "ProjectInfo", 7);

        // Major 15 and minor 1 come back as the string "15.1". Number and building name are joined
        // by a space, and client and status by a newline.
        Assert.Equal("15.1", read.AxisVerzio);
        Assert.Equal("P-7 Hall", read.Project);
        Assert.Equal("K. Kiss", read.Engineer);
        Assert.Equal("City" + Environment.NewLine + "Draft", read.Annotation);
        // The date is stamped when the record is written, as an OLE Automation date, so only a
        // one-minute window can be checked.
        Assert.InRange(DateTime.FromOADate(read.Date), DateTime.Now.AddMinutes(-1), DateTime.Now);
        Assert.Equal(new Size(3, 2), read.ScreenShot.Size);
        Assert.True(read.WorkFlowCompatible);
        // Ending exactly at the stream's length shows the reader consumed every written byte and
        // no more.
        Assert.Equal(ms.Length, ms.Position);
    }
}
