<%@ WebService Language="C#" Class="priteTor.velranexOrderService" %>
