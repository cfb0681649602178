luabinding:BindMessageFunction(function(message)
	luabinding:MessageFromLua(message)
end)
