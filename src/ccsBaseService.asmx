<%@ WebService Language="C#" Class="priteTor.ccsBaseService" %>
