/*
 * Builds the HTML for a pager bar: a stylesheet link, client scripts, and a table showing the
 * total page count, a row of page-number cells and a jump-to box. The caller sets totalRecords and
 * RecordsPerPage, and optionally the colour fields, then places the returned string in the page.
 * The current page comes from the request's "pageid" parameter. The client function moveToPage
 * reloads the same path with pageid rewritten and keeps the other query parameters. Page numbers
 * are shown in groups of PagesDisplay, with "…" cells linking to the previous or next group.
 */
using System;
using System.Data.OracleClient;
using System.Web;

namespace King
{
	/// <summary>
	/// 页面操作类
	/// </summary>
	public class Page
	{
		//由子类给定
		public int totalRecords=0;
		/// <summary>
		/// Must not be 0, because getPagesNumber divides by it and would throw
		/// DivideByZeroException.
		/// </summary>
		public int RecordsPerPage=10;
		
		//不需要子类给定，采用默认值
		public string CssPath="css";
		public string PagesBorderColor="#C0C0C0";
		public string PagesBgColor="";
		public string PagesHover="#FFE1B5";
		public string CurrentPageBgColor = "#FCA056";
		public string cssFileName = "deepblue.css";
		/// <summary>
		/// This is the group size. It is also a divisor when begin and end are computed, so it must
		/// not be 0.
		/// </summary>
		public int PagesDisplay = 10;
		public string BgColor="#F9FBFB";//页面底部的背景色

		public Page()
		{
		}

		public string getPagedString()
		{
			// The stylesheet is linked by its URL under the site's root.
			string cssUrl=VirtualPathUtility.ToAbsolute("~/"+CssPath);
			string cssStr="<link href='"+cssUrl+"/"+cssFileName+"' rel='stylesheet' type='text/css'>";

			string scriptStr="";
			scriptStr=scriptStr+"<script language='javascript'> ";
			scriptStr=scriptStr+"    function setBgColorOnMouseOver(tdControl,mouseOverBg) ";
			scriptStr=scriptStr+"    { ";
			scriptStr=scriptStr+"        tdControl.style.backgroundColor = mouseOverBg; ";
			scriptStr=scriptStr+"    } ";
			scriptStr=scriptStr+"    function setBgColorOnMouseOut(tdControl,orignalBg) ";
			scriptStr=scriptStr+"    { ";
			scriptStr=scriptStr+"        tdControl.style.backgroundColor = orignalBg; ";
			scriptStr=scriptStr+"    } ";
			scriptStr=scriptStr+"    function moveToPage(pageIndex) ";
			scriptStr=scriptStr+"    { ";
			// moveToPage rebuilds the query string. For "?type=2&pageid=3" and page 5 it builds
			// "&type=2&pageid=5" and strips the first "&". For "?type=2" no pageid is found, so it
			// prepends one and gets "pageid=5&type=2".
			scriptStr=scriptStr+"        var paraMetersArr = window.location.search.substring(1).split('&'); ";
			scriptStr=scriptStr+"        var paraMeters = ''; ";		
			scriptStr=scriptStr+"        for(i=0; i<paraMetersArr.length; i++) ";
			scriptStr=scriptStr+"        { ";
			scriptStr=scriptStr+"            if(paraMetersArr[i].split('=')[0] == 'pageid') ";
			scriptStr=scriptStr+"            { ";
			scriptStr=scriptStr+"                paraMeters += '&pageid=' + pageIndex; ";
			scriptStr=scriptStr+"            } ";
			scriptStr=scriptStr+"            else ";
			scriptStr=scriptStr+"            { ";
			scriptStr=scriptStr+"                paraMeters += '&' + paraMetersArr[i]; ";
			scriptStr=scriptStr+"            } ";
			scriptStr=scriptStr+"        } ";
			scriptStr=scriptStr+"        if(paraMeters.indexOf('pageid') == -1) ";
			scriptStr=scriptStr+"        { ";
			scriptStr=scriptStr+"            paraMeters = '&pageid=' + pageIndex + paraMeters; ";
			scriptStr=scriptStr+"        } ";
			scriptStr=scriptStr+"        paraMeters = paraMeters.substring(1); ";
			scriptStr=scriptStr+"        window.location.href = window.location.pathname+'?' + paraMeters; ";
			scriptStr=scriptStr+"    } ";
			scriptStr=scriptStr+"</script> ";

			string loadScriptStr="";
			// This script is appended after the table because it looks up the movedPage input,
			// which must already exist. The box defaults to "1" and is then overwritten by the
			// pageid in the URL, if there is one.
			loadScriptStr=loadScriptStr+"<script language='javascript'> ";	
			loadScriptStr=loadScriptStr+"function setCurrentPageNumber() ";
			loadScriptStr=loadScriptStr+"{ ";
			loadScriptStr=loadScriptStr+"    var paraMetersArr = window.location.search.substring(1).split('&'); ";		
			loadScriptStr=loadScriptStr+"    for(i=0; i<paraMetersArr.length; i++) ";
			loadScriptStr=loadScriptStr+"    { ";
			loadScriptStr=loadScriptStr+"        if(paraMetersArr[i].split('=')[0] == 'pageid') ";
			loadScriptStr=loadScriptStr+"        { ";
			loadScriptStr=loadScriptStr+"            document.getElementById('movedPage').value = paraMetersArr[i].split('=')[1]; ";
			loadScriptStr=loadScriptStr+"        } ";
			loadScriptStr=loadScriptStr+"    } ";
			loadScriptStr=loadScriptStr+"} ";
			loadScriptStr=loadScriptStr+"if(document.getElementById('movedPage').value == '') ";
			loadScriptStr=loadScriptStr+"{ ";
			loadScriptStr=loadScriptStr+"    document.getElementById('movedPage').value = '1'; ";
			loadScriptStr=loadScriptStr+"} ";
			loadScriptStr=loadScriptStr+"setCurrentPageNumber(); ";
			loadScriptStr=loadScriptStr+"</script> ";

			//计算总页数，返回到页面上
			string pagesStr="";
			// KingTotalPages, RecordPerPages and KingPagesStr are tokens that are filled in just
			// before the method returns.
			pagesStr=pagesStr+"<table border='0' style='border-collapse: collapse' width='100%' height='20' id='fy' cellpadding='3' class='FontStyle' bgcolor='"+BgColor+"'> ";						
				pagesStr=pagesStr+"    <tr> ";

					pagesStr=pagesStr+"        <td width='200' class='LeftTd'>共：KingTotalPages 页 每页显示：RecordPerPages 条记录</td> ";
					pagesStr=pagesStr+"        <td class='MiddleTd'> ";
					pagesStr=pagesStr+"        KingPagesStr</td> ";
					pagesStr=pagesStr+"        <td width='150' class='RightTd'> ";
					pagesStr=pagesStr+"        跳转到：<input type='input' id='movedPage' class='onlybottom' style='width:30px'> 页 ";
					pagesStr=pagesStr+"        <input type='button' id='tz' value='转 到' class='smallInput' style='width:40px; height:18px' onclick=moveToPage(document.getElementById('movedPage').value)></td> ";
				pagesStr=pagesStr+"    </tr> ";
			pagesStr=pagesStr+"</table> ";		

			//限定每页的显示格式
			string perPageArrowStr="";
			perPageArrowStr=perPageArrowStr+"<td width=23>";
			perPageArrowStr=perPageArrowStr+"    <table border='1' style='border-collapse: collapse' width='23' height='100%' id='table4' bordercolor='"+PagesBorderColor+"'>";
            perPageArrowStr = perPageArrowStr + "	    <tr>";
			// This cell shows "…" and uses KingPageNumber only in its onclick, which is set to the
			// neighbouring group's page.
			perPageArrowStr=perPageArrowStr+"		    <td align='center' class='FontStyle' style='cursor:hand' bgcolor='"+PagesBgColor+"' onclick='moveToPage(KingPageNumber)' onmouseover=setBgColorOnMouseOver(this,'"+PagesHover+"') onmouseout=setBgColorOnMouseOut(this,'')>…</td>";
			perPageArrowStr=perPageArrowStr+"	    </tr>";
			perPageArrowStr=perPageArrowStr+"    </table>";
			perPageArrowStr=perPageArrowStr+"</td>";

			string perPageStr="";
			perPageStr=perPageStr+"<td width=23>";
			perPageStr=perPageStr+"    <table border='1' style='border-collapse: collapse' width='23' height='100%' id='table4' bordercolor='"+PagesBorderColor+"'>";
			perPageStr=perPageStr+"	    <tr>";
			perPageStr=perPageStr+"		    <td align='center' class='FontStyle' style='cursor:hand' bgcolor='"+PagesBgColor+"' onclick='moveToPage(KingPageNumber)' onmouseover=setBgColorOnMouseOver(this,'"+PagesHover+"') onmouseout=setBgColorOnMouseOut(this,'')>KingPageNumber</td>";
			perPageStr=perPageStr+"	    </tr>";
			perPageStr=perPageStr+"    </table>";
			perPageStr=perPageStr+"</td>";

			string curPageStr="";
			curPageStr=curPageStr+"<td width=23>";
			curPageStr=curPageStr+"    <table border='1' style='border-collapse: collapse' width='23' height='100%' id='table6' bordercolor='"+PagesBorderColor+"'>";
			curPageStr=curPageStr+"	    <tr>";
			// The current page's cell keeps CurrentPageBgColor on mouse-out, while the other cells
			// go back to an empty background.
			curPageStr=curPageStr+"		    <td align='center' class='FontStyle' style='cursor:hand' bgcolor='"+CurrentPageBgColor+"' onclick='moveToPage(KingPageNumber)' onmouseover=setBgColorOnMouseOver(this,'"+PagesHover+"') onmouseout=setBgColorOnMouseOut(this,'"+CurrentPageBgColor+"')>";
			curPageStr=curPageStr+"		    KingPageNumber</td>";
			curPageStr=curPageStr+"	    </tr>";
			curPageStr=curPageStr+"    </table>";
			curPageStr=curPageStr+"</td>";

			string pagesNumberStr="";
			pagesNumberStr=pagesNumberStr+"<table border='0' style='border-collapse: collapse' height='22' height='23px'> ";
				pagesNumberStr=pagesNumberStr+"    <tr>";

					int currentPage=1;
					try
					{
						// A missing or non-numeric pageid leaves currentPage at 1. A null value
						// makes int.Parse throw, and that exception is caught here too.
						currentPage=int.Parse(System.Web.HttpContext.Current.Request["pageid"]);
					}
					catch{}
					// Example with PagesDisplay 10: page 13 gives begin 12/10*10+1 = 11 and end
					// (1+1)*10 = 20. With 15 pages in total, end is then cut to 15. A pageid past
					// the last group, such as 30 with 15 pages, gives begin 21 and end 15, so no
					// number cells are drawn.
					int begin=(currentPage-1)/PagesDisplay*PagesDisplay+1;
					int end=((currentPage-1)/PagesDisplay+1)*PagesDisplay;
					if(end>int.Parse(getPagesNumber()))
					{
						end=int.Parse(getPagesNumber());
					}
					if(begin>1)
					{
						// This arrow leads to the page just before the group, for example page 10
						// from the group 11–20.
						pagesNumberStr=pagesNumberStr+perPageArrowStr.Replace("KingPageNumber",(begin-1).ToString());
					}
					for(int i=begin;i<=end;i++)
					{
						if(i==currentPage)
						{
							pagesNumberStr=pagesNumberStr+curPageStr.Replace("KingPageNumber",i.ToString());
						}
						else
						{
							pagesNumberStr=pagesNumberStr+perPageStr.Replace("KingPageNumber",i.ToString());
						}
					}
					if(end<int.Parse(getPagesNumber()))
					{
						// The next arrow appears only when more pages follow the group, and it
						// leads to end+1.
						pagesNumberStr=pagesNumberStr+perPageArrowStr.Replace("KingPageNumber",(end+1).ToString());
					}


				pagesNumberStr=pagesNumberStr+"    </tr>";
			pagesNumberStr=pagesNumberStr+"</table>";

			pagesStr=pagesStr.Replace("KingTotalPages",getPagesNumber());
			pagesStr=pagesStr.Replace("RecordPerPages",RecordsPerPage.ToString());
			pagesStr=pagesStr.Replace("KingPagesStr",pagesNumberStr);
			
			// The order is stylesheet, helper scripts, table, then load script, so that the
			// handlers and the input exist before they are used.
			return cssStr+scriptStr+pagesStr+loadScriptStr;
		}
		//获取总页数
		private string getPagesNumber()
		{
			// This is ceiling division. 25 records at 10 per page give "3", 20 records give "2",
			// and 0 records give "0", which shows 0 pages and draws no number cells.
			if(totalRecords%RecordsPerPage!=0)
			{
				return (totalRecords/RecordsPerPage+1).ToString();
			}
			else
			{
				return (totalRecords/RecordsPerPage).ToString();
			}

		}
	}
}
