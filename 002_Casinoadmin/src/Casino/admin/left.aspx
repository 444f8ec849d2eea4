<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.left" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜单</title><base target="main" /></head>
<body>
<h4>后台</h4>
<a href="Home1.aspx" target="_top">首页</a><br />
<a href="index.aspx" target="_top">后台框架</a><br />
<a href="main.aspx">控制台</a><br />
<a href="top.aspx">顶部</a><br />
<a href="left.aspx" target="left">菜单</a><br />
<a href="login.aspx" target="_top">登录</a><br />

<h4>管理员</h4>
<a href="addadmin.aspx">添加管理员</a><br />
<a href="adminlist.aspx">管理员列表</a><br />
<a href="adminupdatepwd.aspx">修改密码</a><br />
<a href="jurisoperrate.aspx">权限设置</a><br />
<a href="logdata.aspx">操作日志</a><br />

<h4>会员</h4>
<form method="get" action="edituserinfo.aspx">
会员帐号 <input type="text" name="username" size="12" /><br />
<input type="submit" value="修改资料" />
<input type="submit" formaction="setusermoney.aspx" value="加减款" />
<input type="submit" formaction="convertUserMoney.aspx" value="额度转换" />
<input type="submit" formaction="updateuseragent.aspx" value="修改代理" />
</form>
<a href="userlist.aspx">会员列表</a><br />
<a href="jiajianmoney.aspx">会员加减款</a><br />
<a href="convertrecord.aspx">额度转换记录</a><br />
<a href="bitransferrecord.aspx">平台转账记录</a><br />

<h4>代理</h4>
<a href="agentlist.aspx">代理列表</a><br />
<a href="agentshenhe.aspx">代理审核</a><br />
<a href="addagentdomain.aspx">绑定代理域名</a><br />
<a href="agentdomainlist.aspx">代理域名列表</a><br />
<a href="agentreport.aspx">代理报表</a><br />
<a href="agentcommiereport.aspx">代理佣金报表</a><br />

<h4>游戏平台</h4>
<a href="api_list.aspx">平台列表</a><br />
<a href="apidetails.aspx">平台详情</a><br />
<a href="apidatalist.aspx">投注记录</a><br />
<a href="apidatalistreport.aspx">投注统计</a><br />
<a href="apidatalistwater.aspx">会员流水</a><br />
<a href="betRecordCollect.aspx">采集游戏记录</a><br />
<a href="dataCollection.aspx">数据采集</a><br />

<h4>返水</h4>
<a href="cutproportion.aspx">返水比例</a><br />
<a href="allapireturnmoney.aspx">会员一键返水</a><br />
<a href="allagentapireturnmoney.aspx">代理一键返水</a><br />
<a href="apireturnmoney.aspx?id=1">按游戏类型返水</a><br />
<a href="apireturnmoneyOne.aspx">会员返水</a><br />
<a href="returnmongy.aspx">返水盈亏设置</a><br />

<h4>优惠</h4>
<a href="hot.aspx">优惠活动</a><br />
<a href="hotedit.aspx">添加优惠活动</a><br />
<a href="hottypelist.aspx">优惠类型</a><br />
<a href="applicationHot.aspx">优惠申请</a><br />
<a href="indexhot.aspx">首页弹窗</a><br />
<a href="leftandrightIMG.aspx">左右浮动图片</a><br />

<h4>财务</h4>
<a href="bankSet.aspx">收款银行</a><br />
<a href="setbankcode.aspx">支付银行编码</a><br />

<h4>系统</h4>
<a href="systemseting.aspx">系统设置</a><br />
<a href="gonggao.aspx">网站公告</a><br />
<a href="defaulturl.aspx">默认网址</a><br />
<a href="defaulturledit.aspx">默认网址编辑</a><br />
<a href="addbanip.aspx">添加禁止IP</a><br />
<a href="baniplist.aspx">禁止IP列表</a><br />
<a href="deletedatabase.aspx">数据清理</a><br />
</body>
</html>
