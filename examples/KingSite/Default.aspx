<%@ Page Language="C#" ContentType="text/html" ResponseEncoding="utf-8" %>
<script runat="server">
    // 示例页：King.GlobalOper、King.Page 和 King.HtmlCreate 的用法
    string sessionValue;
    string pager;
    string filePath;
    string news;
    string oracleNews;

    void Page_Load(object sender, EventArgs e)
    {
        // ?value=xxx 存入全局变量，?clear=1 清空
        if (Request["value"] != null)
            King.GlobalOper.setGlobalPara("example", Request["value"]);
        if (Request["clear"] != null)
            King.GlobalOper.clearGlobalParas();
        sessionValue = King.GlobalOper.getGlobalPara("example");

        // ?total=记录数&pageid=当前页
        King.Page page = new King.Page();
        page.totalRecords = int.Parse(Request["total"] ?? "95");
        pager = page.getPagedString();

        King.HtmlCreate html = new King.HtmlCreate();
        html.strBt = "示例标题";
        html.strBj = "编辑甲";
        html.strFzbj = "编辑乙";
        html.wzWz = "首页";
        html.strTableKey = "A1";
        html.strZz = "作者丙";
        html.strLy = Request["ly"] ?? "";
        html.strFbr = "发布人丁";
        html.strFbsj = "2026-12-13";
        html.strContent = "正文内容";
        html.strPl = "推荐";
        filePath = html.WriteFile(System.IO.File.ReadAllText(Server.MapPath("~/template.htm")), "news", "1");

        // sqlconnstring 指向的 SQL Server 中 news 表的记录
        try
        {
            news = King.DataBase.SqlServer.getDataTableJson("select tablekey, title from news order by tablekey");
        }
        catch (Exception ex)
        {
            news = ex.Message;
        }

        // oraclestring 指向的 Oracle 中 news 表的记录；出错时写入本页所在目录下的 error 目录
        try
        {
            oracleNews = King.DataBase.SqlServer.getJsonOfDataTable(King.DataBase.Oracle.GetDataSet("select tablekey, title from news order by tablekey").Tables[0]);
        }
        catch (Exception ex)
        {
            oracleNews = ex.Message.Split('\n')[0];
        }
    }
</script>
<html>
<head><title>King 示例</title></head>
<body>
<p>全局变量：<span id="session"><%= Server.HtmlEncode(sessionValue) %></span></p>
<p>生成的文件：<span id="file"><%= Server.HtmlEncode(filePath) %></span></p>
<p>SQL Server：<span id="news"><%= Server.HtmlEncode(news) %></span></p>
<p>Oracle：<span id="oracle"><%= Server.HtmlEncode(oracleNews) %></span></p>
<%= pager %>
</body>
</html>
