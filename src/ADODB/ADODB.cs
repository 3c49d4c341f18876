/*
 * Declares the COM interop types the program uses to reach ADO and ADOX through their type
 * libraries. ADO's Connection exposes a connection string, Open and Close, and Error exposes a
 * description. ADOX's Catalog, Table, Tables and Columns create a database from a connection
 * string and add tables and columns to it. Each interface is bound to its COM counterpart by its
 * Guid, and each member is bound by its DispId. Strings cross the boundary as BSTRs, and object
 * values cross as VARIANTs. An interface carrying CoClass can be created with `new`, which makes
 * the runtime instantiate the COM class named by the paired class's Guid.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ADOX;

namespace ADODB
{
    /// <summary>
    /// Empty base interface with no members, only its GUID. Connection15 derives from it so the
    /// inheritance chain matches the one in the type library.
    /// </summary>
    [ComImport]
    [Guid("00000534-0000-0010-8000-00AA006D2EA4")]
    [TypeIdentifier]
    public interface _ADO
    {
    }

    /// <summary>
    /// Adds no members to _Connection. Its CoClass attribute makes `new Connection()` create the
    /// COM object identified by ConnectionClass's GUID and return it typed as this interface.
    /// </summary>
    [ComImport]
    [Guid("00001550-0000-0010-8000-00AA006D2EA4")]
    [CoClass(typeof(ConnectionClass))]
    public interface Connection : _Connection
    {
    }

    /// <summary>
    /// Has no members of its own; it exists only to carry the COM class GUID that `new
    /// Connection()` creates.
    /// </summary>
    [ComImport]
    [Guid("00000514-0000-0010-8000-00AA006D2EA4")]
    public class ConnectionClass
    {
    }

    /// <summary>
    /// DefaultMember marks ConnectionString (dispatch id 0) as the default property, which is the
    /// value a late-bound caller reads or writes when it names no member.
    /// </summary>
    [ComImport]
    [Guid("00001515-0000-0010-8000-00AA006D2EA4")]
    [DefaultMember("ConnectionString")]
    [TypeIdentifier]
    public interface Connection15 : _ADO
    {
        // 摘要:
        //     获取或设置为连接对象提供连接信息的字符串值。
        //     对该属性可读可写。
        //
        // 返回结果:
        //     如果已经指定了连接对象的属性所指定的提供程序，则为 ConnectionString 属性值；否则为服务提供程序的名称。
        //     默认值为字符串。
        [DispId(0)]
        string ConnectionString
        {
            // InternalCall with ComImport means no managed body exists; the runtime forwards the
            // call to the COM object and converts the returned BSTR into a .NET string.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }



    /// <summary>
    /// Exposes only Description, with dispatch id 0, as a read-only default member; no setter is
    /// declared, so it cannot be assigned from C#.
    /// </summary>
    [ComImport]
    [Guid("00000500-0000-0010-8000-00AA006D2EA4")]
    [DefaultMember("Description")]
    [TypeIdentifier]
    public interface Error
    {
        /// <summary>
        /// 获取连接或命令操作所引起的错误的简要说明。
        ///     对该属性只读。
        /// </summary>
        [DispId(0)]
        string Description
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

    }


  


    /// <summary>
    /// Redeclares ConnectionString with the same dispatch id 0, which hides the inherited
    /// Connection15 member in C#. Close is bound to dispatch id 5 and Open to dispatch id 10.
    /// </summary>
    [ComImport]
    [Guid("00001550-0000-0010-8000-00AA006D2EA4")]
    [DefaultMember("ConnectionString")]
    [TypeIdentifier]
    public interface _Connection : Connection15
    {
        [DispId(0)]
        string ConnectionString
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void Close();

        /// <summary>
        /// Every parameter is optional. Calling Open(connStr) sends empty strings for user and
        /// password and -1 for Options, and these values reach the COM method unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void Open([In] [MarshalAs(UnmanagedType.BStr)] string ConnectionString = "", [In] [MarshalAs(UnmanagedType.BStr)] string UserID = "", [In] [MarshalAs(UnmanagedType.BStr)] string Password = "", [In] int Options = -1);
    }


   
}



namespace ADOX
{
    [ComImport]
    [Guid("00000512-0000-0010-8000-00AA006D2EA4")]
    [TypeIdentifier]
    public interface _Collection
    {
    }

    /// <summary>
    /// Tables is returned as a COM interface pointer. ActiveConnection is read and written as a
    /// VARIANT, so it is typed object rather than string or Connection.
    /// </summary>
    [ComImport]
    [Guid("00000603-0000-0010-8000-00AA006D2EA4")]
    [CoClass(typeof(CatalogClass))]
    public interface Catalog
    {
        [DispId(0)]
        Tables Tables
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1)]
        object ActiveConnection
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Takes a connection string and returns the provider's result as a VARIANT unwrapped into
        /// an object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Create([In] [MarshalAs(UnmanagedType.BStr)] string ConnectString);
    }

    [ComImport]
    [Guid("00000602-0000-0010-8000-00AA006D2EA4")]
    public class CatalogClass
    {
    }

    /// <summary>
    /// CoClass makes `new Table()` create the COM class identified by TableClass. Name is a
    /// read/write BSTR, and Columns returns the table's column collection.
    /// </summary>
    [ComImport]
    [Guid("00000610-0000-0010-8000-00AA006D2EA4")]
    [CoClass(typeof(TableClass))]
    public interface Table
    {
        [DispId(0)]
        Columns Columns
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    [ComImport]
    [Guid("00000609-0000-0010-8000-00AA006D2EA4")]
    public class TableClass
    {
    }

     /// <summary>
     /// When Type and DefinedSize are omitted from Append, Optional and DefaultParameterValue
     /// supply adVarWChar and 0. Item is passed as a VARIANT, so it can carry either a name string
     /// or a column object.
     /// </summary>
     [ComImport]
    [Guid("0000061D-0000-0010-8000-00AA006D2EA4")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface Columns : _Collection
    {
        [DispId(1610809345)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Append([In] [MarshalAs(UnmanagedType.Struct)] object Item, [In] [Optional] [DefaultParameterValue(DataTypeEnum.adVarWChar)] DataTypeEnum Type, [In] [Optional] [DefaultParameterValue(0)] int DefinedSize);
    }
    
    /// <summary>
    /// TypeIdentifier matches this enum to the type library's ADOX.DataTypeEnum by scope and name.
    /// The values are not sequential and are passed to COM as they are, so none may be renumbered.
    /// </summary>
    [TypeIdentifier("00000600-0000-0010-8000-00aa006d2ea4", "ADOX.DataTypeEnum")]
    public enum DataTypeEnum
    {
        adEmpty = 0,
        adTinyInt = 16,
        adSmallInt = 2,
        adInteger = 3,
        adBigInt = 20,
        adUnsignedTinyInt = 17,
        adUnsignedSmallInt = 18,
        adUnsignedInt = 19,
        adUnsignedBigInt = 21,
        adSingle = 4,
        adDouble = 5,
        adCurrency = 6,
        adDecimal = 14,
        adNumeric = 131,
        adBoolean = 11,
        adError = 10,
        adUserDefined = 132,
        adVariant = 12,
        adIDispatch = 9,
        adIUnknown = 13,
        adGUID = 72,
        adDate = 7,
        adDBDate = 133,
        adDBTime = 134,
        adDBTimeStamp = 135,
        adBSTR = 8,
        adChar = 129,
        adVarChar = 200,
        adLongVarChar = 201,
        adWChar = 130,
        adVarWChar = 202,
        adLongVarWChar = 203,
        adBinary = 128,
        adVarBinary = 204,
        adLongVarBinary = 205,
        adChapter = 136,
        adFileTime = 64,
        adPropVariant = 138,
        adVarNumeric = 139
    }

    /// <summary>
    /// Append takes a single VARIANT item, normally a Table built beforehand, and adds it to the
    /// catalog's tables.
    /// </summary>
    [ComImport]
    [Guid("00000611-0000-0010-8000-00AA006D2EA4")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface Tables : _Collection
    {
        [DispId(1610809345)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Append([In] [MarshalAs(UnmanagedType.Struct)] object Item);
    }

}
