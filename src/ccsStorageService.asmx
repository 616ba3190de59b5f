<%@ WebService Language="C#" Class="priteTor.ccsStorageService" %>
