using System.Data;
using System.Windows.Forms;


namespace telberix.Customs
	
{
	/// <summary>
	/// 代码类型
	/// </summary>
	public enum codeType
	{  
		TRANSAC=1,  // 成交方式代码
		TRANSF=2,  // 运费类型代码
		UNIT=3,  // 计量单位代码
		CURR=4,  // 币制代码
		CUSTOMS=5,  // 关区代码
		COUNTRY=6,	// 国别（地区）代码
		WRAPTYPE=7,  // 包装种类代码
	    USERTO=8,	 // 用途/使用情况代码
		PORT=9,		// 装卸货口岸代码
		CUTMODE=10,   // 征免性质代码
		DISTRICT=11,  // 境内目的地/境内货源地代码
		LEVYMODE=12,  // 征减免税方式代码
		LICENSED=13,  // 许可证件代码
		OTHERMARK=14,  // 其他特殊比例征税代码
		PAYMODE=15,  // 计费方式代码
		TAXTYPE=16,	 // 税费种类代码
		TRADEMODE=17,  // 贸易方式代码
		TRADENAME=18,  // 贸易国（地区）代码
		/// <summary>
		/// Value 19 is not used, so the numbering skips from 18 to 20.
		/// </summary>
		FEEMARK=20,		// 运费标记代码
		INSURMARK=21,	// 保费标记代码
		LCTYPE=22,		// 证件类型代码
        CONTAMODEL=23 //集装箱规格代码
	}
	/// <summary>
	/// Marks whether a record is being edited, added, or neither.
	/// </summary>
	public enum RecordStatus
	{  
		EDIT=0, // 修改状态
		ADDNEW=1, // 新增状态
		OTHER=2	// 其它状态
	}
	//代码同步委托
	public delegate void ChangTable(DataTable dataTable);
}
