/*
 * Formats a decimal as Japanese text using myriad units, with one unit for each power of 10000.
 */
using System.Collections.Generic;

public class NumberFormatHelper
{

	public NumberFormatHelper()
	{
	}

	public static string toJPNumber(decimal num){

		string[] amountStr = {"", "万", "億", "兆", "京", "垓", "𥝱", "穣", "溝", "澗", "正", "載", "極" , "恒河沙" , "阿僧祇" , "那由他" , "不可思議" , "無量大数"};
		string retStr = string.Empty;
		List<int> amountList = new List<int>();
		// Collects base-10000 groups, lowest first, then prefixes each nonzero group with its
		// unit. For example, 123456789 gives the nonzero groups 6789, 2345 and 1, which become
		// 1億2345万6789. Zero, negative input and values below 1 give "0".
		for (;num > 0; num/=10000) {
			amountList.Add((int)(num % 10000));
		}
		for(int i = 0; i < amountList.Count; i++){
			if( amountList[i] == 0 ) continue;
			retStr = amountList[i].ToString() + amountStr[i] + retStr;

		}
		if (retStr == string.Empty) {
			retStr = "0";
		}
		return retStr;
	}
}
