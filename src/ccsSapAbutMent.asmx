<%@ WebService Language="C#" Class="priteTor.ccsSapAbutMent" %>
