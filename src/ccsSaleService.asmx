<%@ WebService Language="C#" Class="priteTor.ccsSaleService" %>
