<%@ WebService Language="C#" Class="priteTor.ccsOrderService" %>
