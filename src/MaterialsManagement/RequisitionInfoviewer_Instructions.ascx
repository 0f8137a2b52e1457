<%@ Control Language="C#" %>
<table>
<tr><td>Instructions</td><td><wx:EditBox ID="ebInstructions" runat="server" DataField="Requisition.Instructions" /></td></tr>
</table>
