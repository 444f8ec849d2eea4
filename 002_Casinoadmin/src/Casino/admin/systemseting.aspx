<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.systemseting" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>系统设置</title></head>
<body>
<form id="form1" runat="server">
<input type="hidden" name="id" value="<%= model.id %>" />
<table border="1">
<tr><td>网站名称</td><td><input type="text" name="webname" value="<%= model.webname %>" /></td></tr>
<tr><td>标题</td><td><input type="text" name="title" value="<%= model.title %>" /></td></tr>
<tr><td>关键词</td><td><input type="text" name="keywords" value="<%= model.keywords %>" /></td></tr>
<tr><td>描述</td><td><input type="text" name="description" value="<%= model.description %>" /></td></tr>
<tr><td>客服链接</td><td><input type="text" name="kf_link" value="<%= model.kf_link %>" /></td></tr>
<tr><td>客服电话</td><td><input type="text" name="kf_phone" value="<%= model.kf_phone %>" /></td></tr>
<tr><td>客服QQ</td><td><input type="text" name="kf_qq" value="<%= model.kf_qq %>" /></td></tr>
<tr><td>客服微信</td><td><input type="text" name="kf_wx" value="<%= model.kf_wx %>" /></td></tr>
<tr><td>安卓下载</td><td><input type="text" name="down_android" value="<%= model.down_android %>" /></td></tr>
<tr><td>苹果下载</td><td><input type="text" name="down_ios" value="<%= model.down_ios %>" /></td></tr>
<tr><td>分享图</td><td><input type="text" name="at" value="<%= model.at %>" /></td></tr>
<tr><td>返水等级1(%)</td><td><input type="text" name="fs_lv1" value="<%= resultDouble(model.fs_lv1) %>" /></td></tr>
<tr><td>返水等级2(%)</td><td><input type="text" name="fs_lv2" value="<%= resultDouble(model.fs_lv2) %>" /></td></tr>
<tr><td>返水等级3(%)</td><td><input type="text" name="fs_lv3" value="<%= resultDouble(model.fs_lv3) %>" /></td></tr>
<tr><td>返水等级4(%)</td><td><input type="text" name="fs_lv4" value="<%= resultDouble(model.fs_lv4) %>" /></td></tr>
<tr><td>返水等级5(%)</td><td><input type="text" name="fs_lv5" value="<%= resultDouble(model.fs_lv5) %>" /></td></tr>
<tr><td>返水等级6(%)</td><td><input type="text" name="fs_lv6" value="<%= resultDouble(model.fs_lv6) %>" /></td></tr>
<tr><td>返水等级7(%)</td><td><input type="text" name="fs_lv7" value="<%= resultDouble(model.fs_lv7) %>" /></td></tr>
<tr><td>汇款优惠(%)</td><td><input type="text" name="hk_lv" value="<%= resultDouble(model.hk_lv) %>" /></td></tr>
<tr><td>红包数量</td><td><input type="text" name="hongbaodatanum" value="<%= model.hongbaodatanum %>" /></td></tr>
<tr><td>红包1</td><td><input type="text" name="hongbao1" value="<%= model.hongbao1 %>" /></td></tr>
<tr><td>红包2</td><td><input type="text" name="hongbao2" value="<%= model.hongbao2 %>" /></td></tr>
<tr><td>红包3</td><td><input type="text" name="hongbao3" value="<%= model.hongbao3 %>" /></td></tr>
<tr><td>红包4</td><td><input type="text" name="hongbao4" value="<%= model.hongbao4 %>" /></td></tr>
<tr><td>红包5</td><td><input type="text" name="hongbao5" value="<%= model.hongbao5 %>" /></td></tr>
<tr><td>盈亏比例(%)</td><td><input type="text" name="yk_percentage" value="<%= resultDouble(model.yk_percentage) %>" /></td></tr>
<tr><td>流水比例(%)</td><td><input type="text" name="ls_percentage" value="<%= resultDouble(model.ls_percentage) %>" /></td></tr>
<tr><td>bbin</td><td><input type="text" name="tbtn_bbin" value="<%= model.bbin %>" /></td></tr>
<tr><td>ag</td><td><input type="text" name="tbtn_ag" value="<%= model.ag %>" /></td></tr>
<tr><td>og</td><td><input type="text" name="tbtn_og" value="<%= model.og %>" /></td></tr>
<tr><td>ab</td><td><input type="text" name="tbtn_ab" value="<%= model.ab %>" /></td></tr>
<tr><td>bg</td><td><input type="text" name="tbtn_bg" value="<%= model.bg %>" /></td></tr>
<tr><td>ebet</td><td><input type="text" name="tbtn_ebet" value="<%= model.ebet %>" /></td></tr>
<tr><td>mg</td><td><input type="text" name="tbtn_mg" value="<%= model.mg %>" /></td></tr>
<tr><td>pt</td><td><input type="text" name="tbtn_pt" value="<%= model.pt %>" /></td></tr>
<tr><td>im</td><td><input type="text" name="tbtn_im" value="<%= model.im %>" /></td></tr>
<tr><td>qp</td><td><input type="text" name="tbtn_qp" value="<%= model.qp %>" /></td></tr>
<tr><td>开启红包(0/1)</td><td><input type="text" name="isOpenRed" value="<%= model.isOpenRed ? 1 : 0 %>" /></td></tr>
<tr><td>最低金额</td><td><input type="text" name="minmoney" value="<%= model.minmoney %>" /></td></tr>
<tr><td>最高金额</td><td><input type="text" name="maxmoney" value="<%= model.maxmoney %>" /></td></tr>
<tr><td>汇款次数</td><td><input type="text" name="hkcount" value="<%= model.hkcount %>" /></td></tr>
<tr><td>系统维护(0/1)</td><td><input type="text" name="repair" value="<%= model.system_repair ? 1 : 0 %>" /></td></tr>
<tr><td>维护内容</td><td><input type="text" name="repairtent" value="<%= model.system_repairtent %>" /></td></tr>
<tr><td>自动返水(0/1)</td><td><input type="text" name="system_zdfs" value="<%= model.system_zdfs ? 1 : 0 %>" /></td></tr>
<tr><td>启用https(0/1)</td><td><input type="text" name="enable_http" value="<%= model.enable_https ? 1 : 0 %>" /></td></tr>
<tr><td>网站地址</td><td><input type="text" name="web_url" value="<%= model.web_url %>" /></td></tr>
<tr><td>USDT汇率</td><td><input type="text" name="usdt_exchange_rate" value="<%= model.usdt_exchange_rate %>" /></td></tr>
<tr><td>USDT提现汇率</td><td><input type="text" name="w_usdt_exchange_rate" value="<%= model.w_usdt_exchange_rate %>" /></td></tr>
</table>
<p><asp:Button ID="submit" runat="server" Text="保存" OnClick="submit_Click" /> <span id="msg"><%= msg %></span></p>
</form>
</body>
</html>
