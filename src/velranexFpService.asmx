<%@ WebService Language="C#" Class="priteTor.velranexFpService" %>
