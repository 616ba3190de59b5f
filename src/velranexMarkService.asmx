<%@ WebService Language="C#" Class="priteTor.velranexMarkService" %>
