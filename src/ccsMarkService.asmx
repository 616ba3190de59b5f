<%@ WebService Language="C#" Class="priteTor.ccsMarkService" %>
