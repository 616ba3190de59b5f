<%@ WebService Language="C#" Class="priteTor.ccsSmsService" %>
