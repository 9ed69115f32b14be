/*
 * Declares local COM interop types that the runtime matches by GUID to the server's own types, so
 * no interop assembly needs to be referenced. A caller takes a model from the models collection
 * through its indexer, then calls ImportRAE on it. ImportRAE receives two file names marshalled as
 * BSTRs and returns an int status.
 */
namespace ElroLia;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


[ComImport]
[Guid("D61961EB-F4C0-422B-AA3F-4910AD88E57D")]
[TypeIdentifier]
public interface IElroLiaModel
{
    /// <summary>
    /// The gap stands in for 104 vtable slots, so ImportRAE binds at its real slot position;
    /// without it calls would land on the wrong method.
    /// </summary>
    void _VtblGap1_104();

    [DispId(300)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    int ImportRAE([In][MarshalAs(UnmanagedType.BStr)] string raeFileName, [In][MarshalAs(UnmanagedType.BStr)] string jsonFileName);
}

/// <summary>
/// The model object the collection hands out: the model interface under its class name.
/// </summary>
[ComImport]
[Guid("D61961EB-F4C0-422B-AA3F-4910AD88E57D")]
[TypeIdentifier]
public interface ElroLiaModel : IElroLiaModel
{
}

[ComImport]
[Guid("F8902B66-A601-48D8-B168-7F5E8D6F4E99")]
[TypeIdentifier]
public interface IElroLiaModels
{
    /// <summary>
    /// This gap skips one vtable slot, so the indexer getter lines up with the server's layout.
    /// </summary>
    void _VtblGap1_1();

    [DispId(202)]
    ElroLiaModel this[[In] int Index]
    {
        [DispId(202)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        get;
    }
}

/// <summary>
/// Each value is a distinct bit, so a set of buttons can be ORed into one int, for example mdbYes |
/// mdbNo = 24.
/// </summary>
[Guid("6897AD62-0941-46EC-9D6A-BEB62B7A044C")]
[TypeIdentifier("0aa46c32-04ef-46e3-b0e4-d2da28d0ab08", "ElroLia.EMessageDialogButton")]
public enum EMessageDialogButton
{
  mdbNone = 0,
  mdbHelp = 1,
  mdbCancel = 2,
  mdbOK = 4,
  mdbNo = 8,
  mdbYes = 16, // 0x00000010
  mdbAbort = 32, // 0x00000020
  mdbIgnore = 64, // 0x00000040
  mdbRetry = 128, // 0x00000080
  mdbAll = 256, // 0x00000100
  mdbNoToAll = 512, // 0x00000200
  mdbYesToAll = 1024, // 0x00000400
  mdbClose = 2048, // 0x00000800
}

/// <summary>
/// An enum with the default int base, so it marshals as a 32-bit integer rather than as a .NET
/// bool.
/// </summary>
[Guid("7CA367DA-91C2-498F-81E9-0486CD49609B")]
[TypeIdentifier("0aa46c32-04ef-46e3-b0e4-d2da28d0ab08", "ElroLia.ELongBoolean")]
public enum ELongBoolean
{
    lbFalse = 0,
    lbTrue = 1,
}
