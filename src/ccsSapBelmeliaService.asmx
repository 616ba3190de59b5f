<%@ WebService Language="C#" Class="priteTor.ccsSapBelmeliaService" %>
